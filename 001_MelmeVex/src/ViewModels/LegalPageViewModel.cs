/*
 * Shows one legal text. Init keeps the opened item, and LoadEntries resolves it in two requests:
 * first the article page from the item's command link, then the article details from that page's
 * default data provider. From the first content item it publishes the subtitle and the text. The
 * text is read from the "Text" field of the JSON held by the first element of the first area.
 * Failures are tracked and offer to close the app or retry the whole load.
 */
using System;
using VelbeNo.Client.ViewModels;
using SymeNix.AppServices.Services;
using VelbeNo.Client.Services.Navigation;
using VelbeNo.Client.Models;
using VelbeNo.Client.Models.Commands;
using SymeNix.AppServices.Models;
using Microsoft.AppCenter.Crashes;
using Xamarin.Forms;
using MelmeVex.Resources;
using MelmeVex.Interfaces;
using Newtonsoft.Json.Linq;

namespace MelmeVex.ViewModels
{
    public class LegalPageViewModel : ViewModelBase<CustomVideoMenuItem>
    {
        #region Private variables

        CustomVideoMenuItem item;

        ModelPage page;

        /// <summary>
        /// Set before the subtitle and text, so a parse failure further on still leaves this and
        /// the subtitle updated while ArticleText keeps its old value.
        /// </summary>
        ValviviaArticleContentItem articleContentItem;

        string _ArticleSubtitle;
        string _ArticleText;

        ArticleService ArticleService { get; set; }
        #endregion

        #region Constructor
        public LegalPageViewModel(INavigationService navService) : base(navService)
        {
            ArticleService = new ArticleService();
        }
        #endregion

        #region Event Handlers
        public override void Init(CustomVideoMenuItem item)
        {
            // A null item (the page appearing) skips loading and keeps the previous item for a
            // retry.
            if (item == null) return;
            this.item = item;
            if (item != null) {
                LoadEntries();      
            }

        }

        async void LoadEntries()
        {
            IsBusy = true;
            try
            {
                // The command must be an OpenPageCommand; otherwise itmCommand is null and the
                // next check throws into the catch.
                OpenPageCommand itmCommand = item.Command as OpenPageCommand;

                // A missing or empty link skips both requests and leaves the article properties as
                // they were.
                if (itmCommand.DataProviderLink != null && !string.IsNullOrEmpty(itmCommand.DataProviderLink.Url))
                {
                    string providerUrl = itmCommand.DataProviderLink.Url.TrimStart('/');

                    Page = await ArticleService.OpenArticlePageAsync(providerUrl);
                    // Each step of this chain is checked, so a page without a usable data provider
                    // ends quietly and nothing is updated.
                    if (Page != null && Page.DefaultDataProvider != null && !string.IsNullOrEmpty(Page.DefaultDataProvider.Url))
                    {
                        string url = Page.DefaultDataProvider.Url.TrimStart('/');
                        ValviviaArticleContent article = await ArticleService.ArticleDetailsAsync(url, false);
                        // No article or no content item shows nothing; an empty Areas or Elements
                        // list throws into the catch.
                        if (article?.ContentItems?.Count > 0)
                        {
                            // An item of another type makes the as-cast return null, and reading
                            // Subtitle then throws into the catch.
                            ArticleContentItem = article.ContentItems[0] as ValviviaArticleContentItem;
                            ArticleSubtitle = ArticleContentItem.Subtitle;
                            // Value is turned into a string and parsed as a JSON object, e.g.
                            // {"Text":"..."} yields the text. A missing "Text" key gives null, and
                            // text that is not a JSON object throws into the catch.
                            JObject j = JObject.Parse(ArticleContentItem.Areas[0].Elements[0].Value.ToString());
                            ArticleText = (string)j["Text"];
                        }
                    }                 
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);

                // True means the close button was chosen; otherwise the whole load is started
                // again without awaiting it.
                if (await Application.Current.MainPage.DisplayAlert(AppResources.ErrorTitle, AppResources.ErrorMessage, AppResources.ErrorCloseApp, AppResources.ErrorRetry))
                {
                    DependencyService.Get<IScreenManager>().CloseApp();
                    return;
                }

                LoadEntries();
            }
            finally
            {
                IsBusy = false;
            }
        }
        #endregion

        #region Getter and Setter

        /// <summary>
        /// All four setters raise a change on every assignment.
        /// </summary>
        public ModelPage Page
        {
            get
            {
                return page;
            }
            set
            {
                page = value;
                OnPropertyChanged("Page");
            }
        }
        
        public ValviviaArticleContentItem ArticleContentItem
        {
            get
            {
                return articleContentItem;
            }
            set
            {
                articleContentItem = value;
                OnPropertyChanged("ArticleContentItem");
            }
        }

        public string ArticleSubtitle
        {
            get
            {
                return _ArticleSubtitle;
            }
            set
            {
                _ArticleSubtitle = value;
                OnPropertyChanged("ArticleSubtitle");
            }
        }

        public string ArticleText
        {
            get
            {
                return _ArticleText;
            }
            set
            {
                _ArticleText = value;
                OnPropertyChanged("ArticleText");
            }
        }
        #endregion
    }

}
