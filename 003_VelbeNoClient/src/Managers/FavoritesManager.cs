using VelbeNo.Client.Models.Interfaces;
using VelbeNo.Client.Services;
using VelbeNo.Client.Services.Settings;
using Microsoft.AppCenter.Crashes;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace VelbeNo.Client.Managers
{
    /// <summary>
    /// Manager class for Favorites
    /// </summary>
    public class FavoritesManager : ServicesBase
	{
		/// <summary>
		/// Add video id as favorite
		/// </summary>
		/// <param name="id"></param>
		public void AddFavorite(string id)
		{
			// Reads the stored list and writes it back through the settings setter, so the change
			// is stored; an id already present is not added twice.
			List<string> favorites = GetFavorites();
			//check if video inside favorites
			if (favorites.Contains(id))
				return;
			//add video
			favorites.Add(id);
			//save
			SettingsServiceBase.InternalInstance.Favorites = favorites;
		}

		/// <summary>
		/// Remove video from favorites
		/// </summary>
		/// <param name="id"></param>
		public void RemoveFavorite(string id)
		{
			List<string> favorites = GetFavorites();
			//check if video inside favorites
			if (!favorites.Contains(id))
				return;
			//remove video
			favorites.Remove(id);
			//save
			SettingsServiceBase.InternalInstance.Favorites = favorites;
		}

		/// <summary>
		/// Get favorites ids
		/// </summary>
		/// <returns></returns>
		public List<string> GetFavorites()
		{
			return SettingsServiceBase.InternalInstance.Favorites;
		}

		/// <summary>
		/// Go through all possible videos and mark favorites
		/// </summary>
		/// <param name="possibleFavorites"></param>
		public void SetFavorites(List<IFavorite> possibleFavorites)
		{
			List<string> favorites = GetFavorites();
			// When no favorites are stored, no item is marked and no change handler is attached.
			if(favorites != null)
			{
				foreach (var video in possibleFavorites)
				{
					if (favorites.Contains(video.FavoriteId))
						video.IsFavorite = true;
					// A handler is attached on every call, so passing the same item twice makes
					// each of its changes sync twice.
					video.PropertyChanged += Favorite_PropertyChanged;
				}
			}
		}

		/// <summary>
		/// Update favorites lists after added/removed new favorites
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Favorite_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Any property change syncs the item; AddFavorite and RemoveFavorite ignore ids
			// already present or absent, so repeated syncs do no harm.
			if (sender is IFavorite fav)
            {
				if (fav.IsFavorite)
				    AddFavorite(fav.FavoriteId);
			    else
				    RemoveFavorite(fav.FavoriteId);
			}
		}
	}
}
