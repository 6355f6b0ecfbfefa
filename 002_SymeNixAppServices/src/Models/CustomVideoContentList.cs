using System;
using System.Collections.Generic;
using System.Linq;
using VelbeNo.Client.Models;
using VelbeNo.Client.Models.Interfaces;
using Newtonsoft.Json;

namespace SymeNix.AppServices.Models
{
	/// <summary>
	/// Paged video list. Offset, Limit, CurrentPage and TotalPages come from the server as given
	/// and are not checked against each other here.
	/// </summary>
	[Serializable]
	/// <summary>
	/// This class contains the video list.
	/// </summary>
	public class CustomVideoContentList : AbstractData, IContentList, IContentPagingV2, IDataViewCommand, IVideoContentList
	{
		/// <summary>
		/// Gets or sets the title of a model.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public string Title { get; set; }

		/// <summary>
		/// Gets or sets the subtitle of a model a null.
		/// Gets or sets the headline of the model.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public string Subtitle { get; set; }

		/// <summary>
		/// Gets or sets the summary of the model.
		/// </summary>
		public string Summary { get; set; }

		/// <summary>
		/// Gets or sets the channel code.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public string ChannelCode { get; set; }

		/// <summary>
		/// Gets or sets the channel Id.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public int ChannelUnid { get; set; }

		/// <summary>
		/// Gets or sets the VideoItem list of the ContentList.
		/// </summary>
		[JsonProperty(ItemConverterType = typeof(VelbeNo.Client.Converters.ClassNameConverter))]
		public List<IAbstractData> ContentItems { get; set; }

		/// <summary>
		/// Same rule as the item version: an empty list for null ContentItems, and an exception if
		/// an element is not a TContentItem.
		/// </summary>
		public List<TContentItem> ContentItemsCast<TContentItem>()
		{
			if (ContentItems != null)
			{
				return ContentItems.Cast<TContentItem>().ToList();
			}

			return new List<TContentItem>();
		}

		/// <summary>
		/// Gets or sets the optional content view.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public ModelView View { get; set; }

		/// <summary>
		/// Gets or sets the command.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public IModelCommand Command { get; set; }

		/// <summary>
		/// Gets or sets the rows limit.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public int Limit { get; set; }

		/// <summary>
		/// Gets or sets the rows offset.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public int Offset { get; set; }

		/// <summary>
		/// Gets or sets the current page of displayed model.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public int CurrentPage { get; set; }

		/// <summary>
		/// Gets or sets the total pages.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public int TotalPages { get; set; }
	}
}
