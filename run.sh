#!/usr/bin/env bash
# Starts the app headless: builds the content-server stand-in and the text host, runs the server on a
# free loopback port in the background, runs the host against it in the foreground (typed commands on
# stdin; arguments are passed on, e.g. --tablet) and stops the server when the host ends.
# Server arguments: SERVER_ARGS="--event-in 30" ./run.sh
set -u
cd "$(dirname "$0")"

build() {
    out=$(dotnet build "$1" -nologo -v q -clp:ErrorsOnly 2>&1) || { echo "$out" >&2; echo "run.sh: build of $1 failed" >&2; exit 1; }
}
build stubs/ContentServer/ContentServer.csproj
build stubs/FormsHost/FormsHost.csproj

# A free loopback port: nothing answers on it.
port=
for _ in $(seq 50); do
    candidate=$((20000 + RANDOM % 40000))
    if ! (exec 3<>"/dev/tcp/127.0.0.1/$candidate") 2>/dev/null; then port=$candidate; break; fi
done
[ -n "$port" ] || { echo "run.sh: no free port found" >&2; exit 1; }

log="${TMPDIR:-/tmp}/contentserver.$port.log"
# Own session, so the whole server process group can be stopped and Ctrl-C reaches only the host.
# shellcheck disable=SC2086
setsid dotnet stubs/ContentServer/bin/Debug/net10.0/ContentServer.dll --port "$port" ${SERVER_ARGS:-} >"$log" 2>&1 </dev/null &
server=$!
stop_server() { kill -- "-$server" 2>/dev/null; wait "$server" 2>/dev/null; kill "$tail" 2>/dev/null; }
trap stop_server EXIT

for _ in $(seq 300); do
    grep -q "ContentServer listening on" "$log" 2>/dev/null && break
    kill -0 "$server" 2>/dev/null || { echo "run.sh: the content server ended:" >&2; cat "$log" >&2; exit 1; }
    sleep 0.1
done
grep -q "ContentServer listening on" "$log" || { echo "run.sh: the content server did not start (log: $log)" >&2; exit 1; }
# What the server prints (analytics events) is shown on stderr.
tail -n 0 -f "$log" >&2 &
tail=$!
echo "[run.sh] content server on http://127.0.0.1:$port/ (log: $log)" >&2

dotnet stubs/FormsHost/bin/Debug/net10.0/FormsHost.dll --server "http://127.0.0.1:$port" "$@"
