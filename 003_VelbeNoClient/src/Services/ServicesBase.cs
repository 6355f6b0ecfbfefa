using VelbeNo.Client.Exceptions;
using VelbeNo.Client.Models;
using VelbeNo.Client.Services.RequestProviders;

namespace VelbeNo.Client.Services
{
    public class ServicesBase
    {
        protected string Controller { get; set; }

        protected ServiceProvider serviceProvider = new ServiceProvider();

        /// <summary>
        /// NoError and NoData both count as success; any other code throws a ServiceException that
        /// carries the server's code and messages. Both header and header.Error must be non-null.
        /// </summary>
        public void ValidateHeader(ServiceResultHeader header)
        {
            if (header.Error.Code == ErrorCode.NoError || header.Error.Code == ErrorCode.NoData)
                return;

            throw new ServiceException
            {
                Code = header.Error.Code,
                ServerMessage = header.Error.Message,
                InternalServerMessage = header.Error.InternalMessage
            };
        }
    }
}
