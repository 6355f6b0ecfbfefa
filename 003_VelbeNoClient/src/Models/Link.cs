/*
 * A concrete link that adds a Url field, prints itself as ToUrl and clones with its own parameter
 * dictionary. It also builds new links whose path segments come from the shared settings instance,
 * which must be populated first or CreateLink throws.
 */
using System;
using System.Collections.Generic;
using System.Web;
using VelbeNo.Client.Services.Settings;

namespace VelbeNo.Client.Models
{
    [Serializable]
    public class Link : BaseLink
    {
        public string Url { get; set; }

        public override string ToString()
        {
            return ToUrl();
        }

        public Link Clone()
        {
            // MemberwiseClone copies fields by reference, so queryCollection is replaced with a
            // copy to keep parameter edits on the clone away from the original; OptionalParameters
            // is not copied and stays shared between the two.
            Link clone = (Link)this.MemberwiseClone();
            clone.queryCollection = new Dictionary<string, string>(this.queryCollection);

            return clone;
        }

        public static Link CreateLink(string controller, string action, string channelId = null, string id = null, string dataSource = null, DateTime? channelDateTime = null, string channelUnid = null, string externalId = null)
        {
            // Throws a plain Exception if ClientType formats as empty text, or if CountryCode or
            // AppName in the settings instance is null or empty.
            if (String.IsNullOrEmpty(SettingsServiceBase.InternalInstance.ClientType.ToString()) ||
                String.IsNullOrEmpty(SettingsServiceBase.InternalInstance.CountryCode) ||
                String.IsNullOrEmpty(SettingsServiceBase.InternalInstance.AppName))
            {
                throw new Exception("Necessary property for working Link was empty");
            }
            Link urlLink = new Link();

            urlLink.ClientType = SettingsServiceBase.InternalInstance.ClientType;
            urlLink.CountryCode = SettingsServiceBase.InternalInstance.CountryCode;
            urlLink.AppName = SettingsServiceBase.InternalInstance.AppName;

            urlLink.Controller = controller;
            urlLink.Action = action;

            // Each optional argument is added only when non-empty, so a null or empty argument
            // adds no key and no empty parameter appears in the query string.
            if (!String.IsNullOrEmpty(channelId))
            {
                urlLink.ChannelId = channelId;
            }

            if (!String.IsNullOrEmpty(id))
            {
                urlLink.Id = id;
            }

            if (!String.IsNullOrEmpty(dataSource))
            {
                urlLink.DataSource = dataSource;
            }

            if(channelDateTime != null)
            {
                urlLink.ChannelDateTime = channelDateTime;
            }

            if(!String.IsNullOrEmpty(channelUnid))
            {
                urlLink.ChannelUnid = channelUnid;
            }

            if(!String.IsNullOrEmpty(externalId))
            {
                urlLink.ExternalId = externalId;
            }

            return urlLink;
            

        }
    }
}
