/*
 * Image whose source is set from a bindable Url string; each change to a non-empty Url builds a
 * new UriImageSource. For URLs on the image host the code checks that carry no size yet, it first
 * appends Width and Height query parameters taken from ImageWidth and ImageHeight.
 */
using Xamarin.Forms;
using System;
using System.Web;

namespace VelbeNo.Client.CustomControls
{
    /// <summary>
    /// Image that can use Url BindableProperty to set image source 
    /// to support animated and static formats like WebP and GIF
    /// and overcome CachedImage missing property support for paraweter passing
    /// </summary>
    public class ImageControllerImage : Image
    {
		private static int imgCount = 0;


		/// <summary>
		/// Plain properties, read only when Url changes, so set them before Url for them to apply.
		/// </summary>
		public int? ImageWidth { get; set; }
		public int? ImageHeight { get; set; }

		public string Url

		{
			get { return (string)GetValue(UrlProperty); }
			set { SetValue(UrlProperty, value); }
		}

		public static readonly BindableProperty UrlProperty =
			BindableProperty.Create(
				"Url", typeof(string), typeof(ImageControllerImage),
				propertyChanged: (bindable, oldvalue, newvalue) =>
				{
					var ctrl = (ImageControllerImage)bindable;
					ctrl.OnUrlChanged();
				});

        public ImageControllerImage() : base()
        {
        }

        private void OnUrlChanged()
		{
			// A null or empty Url leaves the current Source as it is.
			if (string.IsNullOrEmpty(Url))
				return;

			imgCount++;
			string url = null;

			if(ImageWidth != null)
            {
				if(ImageHeight != null)
                {
					if (!Url.Contains("Width")
						&& !Url.Contains("Height")
						&& Url.Contains("media-images.example"))
                    {
						Uri uri = new Uri(Url);
						var q = HttpUtility.ParseQueryString(uri.Query);

						if(q.Get("Width") == null)
                        {
							q.Add("Width", ImageWidth.ToString());
						}

						if (q.Get("Height") == null)
						{
							q.Add("Height", ImageHeight.ToString()); 
						}
						
						// Only scheme, host, path and query are carried into the rebuilt URL.
						var uriBuilder = new UriBuilder(uri.Scheme, uri.Host);
						uriBuilder.Path = uri.AbsolutePath;

						uriBuilder.Query = string.Join("&", q);

						url = uriBuilder.ToString();
					}
				}
			}

			if(string.IsNullOrEmpty(url))
            {
				url = Url;
			}

			// A relative or malformed Url makes this Uri constructor throw inside the
			// property-changed callback.
			Uri imageUri = new Uri(url);
			Source = new UriImageSource
			{
				Uri = imageUri
			};
		}
    }
}
