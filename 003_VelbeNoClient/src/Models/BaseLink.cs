/*
 * Models an API request as five path segments and a dictionary of named query parameters, and
 * turns it into a URL and back. Typed properties share that dictionary under keys from
 * LinkParameters. They parse integers and dates on read and format them on write, so a missing or
 * malformed value reads as 0 or null instead of throwing. ToQueryString encodes the dictionary and
 * appends OptionalParameters unencoded, ToUrl prefixes the path, and GetCachePrimaryKey reuses
 * ToUrl. ParseQueryString refills only the dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using VelbeNo.Client.Shared.Data.Types;

namespace VelbeNo.Client.Models
{
    public class BaseLink
	{
		/// <summary>
		/// Values are stored raw (ParseQueryString decodes them once). The getters return them as
		/// they are, and ToQueryString encodes on write.
		/// </summary>
		protected Dictionary<string, string> queryCollection;

		/// <summary>
		/// Both collections start empty, so getters and ToQueryString work at once; a fresh link's
		/// query string is just "?".
		/// </summary>
		public BaseLink()
		{
			this.queryCollection = new Dictionary<string, string>();
			this.OptionalParameters = new Dictionary<string, string>();
		}

		#region Url

		public string AppName { get; set; }

		public string Controller { get; set; }

		public string Action { get; set; }

		public Shared.Data.Types.ClientType ClientType { get; set; }

		public string CountryCode { get; set; }

		#endregion

		#region Query Parameter

		/// <summary>
		/// Datensatzidentifier
		/// </summary>
		public string Id
		{
			// As with every string property here, a missing key reads as null, and setting null
			// keeps the key with a null value.
			get { return GetValueStr(this.queryCollection, LinkParameters.Id); }

			set { this.queryCollection[LinkParameters.Id] = value; }
		}

		/// <summary>
		/// Kanalidentifier
		/// </summary>
		public string ChannelId
		{
			get { return GetValueStr(this.queryCollection, LinkParameters.ChannelId); }

			set { this.queryCollection[LinkParameters.ChannelId] = value; }
		}

		public string ChannelUnid
		{
			get { return GetValueStr(this.queryCollection, LinkParameters.ChannelUnid); }

			set { this.queryCollection[LinkParameters.ChannelUnid] = value; }
		}

		public string ChannelName
		{
			get { return GetValueStr(this.queryCollection, LinkParameters.ChannelName); }

			set { this.queryCollection[LinkParameters.ChannelName] = value; }
		}

		public DateTime? ChannelDateTime
		{
			get
			{
				// Only 8 characters (yyyyMMdd, read as midnight) or 14 characters
				// (yyyyMMddHHmmss), in invariant culture, are accepted. Any other length, such as
				// 12 with no seconds, or an unparsable value reads as null.
				var date = GetValueStr(this.queryCollection, LinkParameters.ChannelDateTime);
				if (string.IsNullOrEmpty(date))
				{
					return null;
				}
				DateTime dt;
				if (date.Count() == 8 && DateTime.TryParseExact(date, "yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out dt))
				{
					return dt;
				}
				else if (date.Count() == 14 && DateTime.TryParseExact(date, "yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out dt))
				{
					return dt;
				}
				//fallback
				return null;
			}

			set
			{
				// Null keeps the key with a null value instead of removing it, so ToQueryString
				// still writes the parameter name.
				if (value == null)
				{
					this.queryCollection[LinkParameters.ChannelDateTime] = null;
					return;
				}

				// Always written in the 14-character form, which drops fractions of a second.
				this.queryCollection[LinkParameters.ChannelDateTime] = ((DateTime)value).ToString("yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture);
			}
		}

		public string Style
		{
			get { return GetValueStr(this.queryCollection, LinkParameters.Style); }
			set { this.queryCollection[LinkParameters.Style] = value; }
		}

		public string Nation
		{
			get { return GetValueStr(this.queryCollection, LinkParameters.Nation); }
			set { this.queryCollection[LinkParameters.Nation] = value; }
		}

		public string Resolution
		{
			get { return GetValueStr(this.queryCollection, LinkParameters.Resolution); }
			set { this.queryCollection[LinkParameters.Resolution] = value; }
		}

		public string SearchString
		{
			get { return GetValueStr(this.queryCollection, LinkParameters.SearchString); }
			set { this.queryCollection[LinkParameters.SearchString] = value; }
		}

		public string Status
		{
			get { return GetValueStr(this.queryCollection, LinkParameters.Status); }
			set { this.queryCollection[LinkParameters.Status] = value; }
		}

		public string DataSource
		{
			get { return GetValueStr(this.queryCollection, LinkParameters.DataSource); }
			set { this.queryCollection[LinkParameters.DataSource] = value; }
		}

		public int PageSetIndex
		{
			// Like every int property, this reads 0 for a missing or non-numeric value, so 0 and
			// absent look the same; the long from GetValue is narrowed by the cast.
			get { return (int)GetValue(this.queryCollection, LinkParameters.PageSetIndex); }
			set { this.queryCollection[LinkParameters.PageSetIndex] = value.ToString(); }
		}

		public int PageSetSize
		{
			get { return (int)GetValue(this.queryCollection, LinkParameters.PageSetSize); }
			set { this.queryCollection[LinkParameters.PageSetSize] = value.ToString(); }
		}

		public int PageSize
		{
			get { return (int)GetValue(this.queryCollection, LinkParameters.PageSize); }
			set { this.queryCollection[LinkParameters.PageSize] = value.ToString(); }
		}

		public int Limit
		{
			get { return (int)GetValue(this.queryCollection, LinkParameters.Limit); }
			set { this.queryCollection[LinkParameters.Limit] = value.ToString(); }
		}

		public int Offset
		{
			get { return (int)GetValue(this.queryCollection, LinkParameters.Offset); }
			set { this.queryCollection[LinkParameters.Offset] = value.ToString(); }
		}

		public string ClientVersion
		{
			get { return GetValueStr(this.queryCollection, LinkParameters.ClientVersion); }
			set { this.queryCollection[LinkParameters.ClientVersion] = value; }
		}

		public string VideoSupport
		{
			get { return GetValueStr(this.queryCollection, LinkParameters.VideoSupport); }
			set { this.queryCollection[LinkParameters.VideoSupport] = value; }
		}

		public string OptStr1
		{
			get { return GetValueStr(this.queryCollection, LinkParameters.OptStr1); }
			set { this.queryCollection[LinkParameters.OptStr1] = value; }
		}

		public string OptStr2
		{
			get { return GetValueStr(this.queryCollection, LinkParameters.OptStr2); }
			set { this.queryCollection[LinkParameters.OptStr2] = value; }
		}

		public string ExternalId
		{
			get { return GetValueStr(this.queryCollection, LinkParameters.ExternalId); }
			set { this.queryCollection[LinkParameters.ExternalId] = value; }
		}

		public string AdId
		{
			get { return GetValueStr(this.queryCollection, LinkParameters.AdId); }
			set { this.queryCollection[LinkParameters.AdId] = value; }
		}
		#endregion

		/// <summary>
		/// for optional, not-needed parameters
		/// </summary>
		public Dictionary<string, string> OptionalParameters { get; set; }

		#region
		public string PlayerId
		{
			get { return GetValueStr(this.queryCollection, LinkParameters.PlayerId); }
			set { this.queryCollection[LinkParameters.PlayerId] = value; }
		}

		public string AnalyticsEvent
		{
			get { return GetValueStr(this.queryCollection, LinkParameters.AnalyticsEvent); }
			set { this.queryCollection[LinkParameters.AnalyticsEvent] = value; }
		}

		public int AnalyticsFirstAppStart
		{
			get { return (int)GetValue(this.queryCollection, LinkParameters.AnalyticsFirstAppStart); }
			set { this.queryCollection[LinkParameters.AnalyticsFirstAppStart] = value.ToString(); }
		}

		public int AnalyticsLength
		{
			get { return (int)GetValue(this.queryCollection, LinkParameters.AnalyticsLength); }
			set { this.queryCollection[LinkParameters.AnalyticsLength] = value.ToString(); }
		}

		public int AnalyticsDefaultLength
		{
			get { return (int)GetValue(this.queryCollection, LinkParameters.AnalyticsDefaultLength); }
			set { this.queryCollection[LinkParameters.AnalyticsDefaultLength] = value.ToString(); }
		}


		public int AnalyticsPlaytime
		{
			get { return (int)GetValue(this.queryCollection, LinkParameters.AnalyticsPlaytime); }
			set { this.queryCollection[LinkParameters.AnalyticsPlaytime] = value.ToString(); }
		}

		public string AnalyticsTitle
		{
			get { return GetValueStr(this.queryCollection, LinkParameters.AnalyticsTitle); }
			set { this.queryCollection[LinkParameters.AnalyticsTitle] = value; }
		}

		public int NoTracking
		{
			get { return (int)GetValue(this.queryCollection, LinkParameters.NoTracking); }
			set { this.queryCollection[LinkParameters.NoTracking] = value.ToString(); }
		}

		public string CSRef
		{
			get { return GetValueStr(this.queryCollection, LinkParameters.CSRef); }
			set { this.queryCollection[LinkParameters.CSRef] = value; }
		}

		public int TestMode
		{
			get { return (int)GetValue(this.queryCollection, LinkParameters.TestMode); }
			set { this.queryCollection[LinkParameters.TestMode] = value.ToString(); }
		}
		#endregion

		public string ToQueryString()
		{

			string queryString = "?";
			bool firstParam = true;
			// Concat single parameter
			foreach (var parameter in this.queryCollection)
			{
				// These keys can enter the collection through ParseQueryString but are never
				// written, so they stay out of URLs and cache keys.
				if (parameter.Key == "DeviceId" || parameter.Key == "DeviceModel")
				{
					continue;
				}

				// firstParam is shared with the optional loop, so the two parts are joined by
				// exactly one '&'.
				if (firstParam == false)
				{
					queryString += "&";
				}
				else
				{
					firstParam = false;
				}

				// Form encoding turns a space into '+' and escapes '&' and '=', so Id "a b" is
				// written as "Id=a+b".
				queryString += HttpUtility.UrlEncode(parameter.Key) + "=" + HttpUtility.UrlEncode(parameter.Value);
			}

			// Concat optional parameters with PreQueryString and Dictionary
			if (this.OptionalParameters != null)
			{
				// Keys and values here must already be encoded. For example, {"f": "1&2"} is
				// written as "f=1&2", which ParseQueryString reads back as f "1" plus a key "2"
				// with an empty value.
				foreach (var parameter in this.OptionalParameters)
				{

					if (firstParam == false)
					{
						queryString += "&";
					}
					else
					{
						firstParam = false;
					}

					// Optional Parameters shlould not be encoded
					queryString += parameter.Key + "=" + parameter.Value;
				}
			}

			return queryString;
		}

		public void ParseQueryString(string queryString)
		{
			// Clearing replaces every earlier typed value. OptionalParameters is untouched, and
			// pairs that were optional before land in the main collection, where the next
			// ToQueryString encodes them.
			queryCollection.Clear();
			// Every '?' is removed, not only a leading one, so a raw '?' inside a value is lost
			// while an encoded %3F survives; a null argument throws.
			queryString = queryString.Replace("?", string.Empty);

			string[] parameterRow;
			// Example: "?Id=5&Flag&&Id=7&x=a%3Db" gives Id "7", Flag "" and x "a=b"; the empty
			// segment from "&&" is skipped.
			foreach (string parameter in queryString.Split('&'))
			{
				// Split at the first '=' only; a pair without '=' gets an empty value, and a
				// repeated key keeps its last value.
				parameterRow = parameter.Split(new[] { '=' }, 2);
				if (!string.IsNullOrEmpty(parameterRow[0]))
				{
					this.queryCollection[HttpUtility.UrlDecode(parameterRow[0])] = parameterRow.Length > 1 ? HttpUtility.UrlDecode(parameterRow[1]) : string.Empty;
				}
			}
		}

		public string GetCachePrimaryKey()
		{
			// Links map to the same cache entry only when their URLs match as strings, so
			// parameter order counts and DeviceId and DeviceModel are ignored.
			return ToUrl();
		}

		public string ToUrl()
		{
			// Null segments format as empty text; for example, a null Action gives
			// "/API/app/T/cc/Ctrl//?Id=1".
			return string.Format("/API/{0}/{1}/{2}/{3}/{4}/", this.AppName, this.ClientType, this.CountryCode, this.Controller, this.Action) + this.ToQueryString();
		}

		public string ToUrlWithoutSlash()
		{
			return string.Format("API/{0}/{1}/{2}/{3}/{4}/", this.AppName, this.ClientType, this.CountryCode, this.Controller, this.Action) + this.ToQueryString();
		}

		/// <summary>
		/// deprecated, besser OptionalParameter Dictionary verwenden
		/// </summary>
		/// <param name="parameterName"></param>
		/// <returns></returns>
		public string GetOptionalParameter(string parameterName)
		{

			// Looks only in the main collection, so a key set only through OptionalParameters
			// returns null here.
			return GetValueStr(this.queryCollection, parameterName);
		}


		public static string GetValueStr(Dictionary<string, string> queryCollection, string key)
		{
			string value = null;

			queryCollection.TryGetValue(key, out value);

			return value;
		}

		public static long GetValue(Dictionary<string, string> queryCollection, string key)
		{
			string value = null;
			long iValue;

			// long.TryParse accepts surrounding whitespace and a leading sign; other text, such as
			// a decimal "1.5", falls through to 0.
			if (queryCollection.TryGetValue(key, out value))
			{
				if (long.TryParse(value, out iValue))
				{
					return iValue;
				}
			}
			return 0;
		}

		public static bool TryGetValue(Dictionary<string, string> queryCollection, string key, out long value)
		{
			// A missing key leaves -1, while a present but unparsable value gets 0 from
			// long.TryParse, so on a false result the value shows the cause.
			value = -1;
			string sValue;

			if (queryCollection.TryGetValue(key, out sValue))
			{
				if (long.TryParse(sValue, out value))
				{
					return true;
				}
			}
			return false;
		}
	}
}
