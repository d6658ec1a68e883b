/*
 * Tracks which costume the player wears and how many visible costumes were bought, using the
 * costume list from game settings. The worn costume's id is stored in cloud save and cached in a
 * static field. That field is loaded on first read, so handlers that read it during startup still
 * get a costume. Every change goes through the private CurrentCostume setter, which caches the
 * item, stores its id and then raises OnCostumeChanged. The visible list is rebuilt from settings
 * on each access, so counts and picks always reflect the current unlock state.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

using CYVATRA.Game.Costumes;
using CYVATRA.GameLogic;

namespace CYVATRA.Shop
{
	/// <summary>
	/// Costume manager.
	/// Manages the costume list and handles all functions for costume selection
	/// and, using the costume player pref, costumes can be read by other managers.
	/// </summary>
	[ExecuteInEditMode]
	[AddComponentMenu("CYVATRA/Shop/CostumeManager")]
	public static class CostumeManager
	{
		public static event System.Action<CostumeItem> OnCostumeChanged;

		public static int NumBoughtCostumes
		{
			get
			{
				CostumeItem [] costumes = VisibleCostumes;
				int numBoughtCostumes = 0;
				for (int i = 0, count = costumes.Length; i < count; i++)
				{
					CostumeItem costume = costumes[i];
					// Costumes owned from the start are not counted as bought. Example: three
					// visible costumes, one initially owned, one unlocked and one locked, give 1.
					numBoughtCostumes += ( costume.InitiallyOwned || !costume.IsUnlocked ) ? 0 : 1;
				}

				return numBoughtCostumes;
			}
		}

		public static int SelectedCostumeID
		{
			get
			{
				// The merge callback keeps the local value over the cloud copy, and 0 is used when
				// nothing is stored.
				return CloudSave.GetInt( "SelectedCostume", (local, cloud) => local, 0 );
			}
			private set
			{
				CloudSave.SetInt( "SelectedCostume", value, (target, cloud) => target );
			}
		}

		public static CostumeItem CurrentCostume
		{
			get
			{
				// init costume when empty,
				// this the case when an event handler handles this event upon init of the manager.
				if ( !currentCostume )
				{
					currentCostume = CostumeDatabase.GetCostumeItem( SelectedCostumeID );
				}

				return currentCostume;
			}
			private set
			{
				currentCostume = value;
				// The costume must not be null, because its CostumeId is read here; the id is
				// saved before listeners are told of the change.
				SelectedCostumeID = currentCostume.CostumeId;

				if ( OnCostumeChanged != null )
				{
					OnCostumeChanged( currentCostume );
				}
			}
		}

		/// <summary>
		/// Returns only visible (available) Costumes.
		/// </summary>
		/// <value>The visible costumes.</value>
		private static CostumeItem[] VisibleCostumes
		{
			get
			{
				List<CostumeItem> costumes = new List<CostumeItem>();
				GameSettings.TryGetList("CostumeShop", out costumes);
				return ( costumes.Where(c => c.IsVisible) ).ToArray();
			}
		}

		private static CostumeItem currentCostume = null;

        /// <summary>
        /// Returns the most expensive Costume the player can afford.
        /// </summary>
        /// <returns>The new costume.</returns>
        public static CostumeItem GetNewCostume()
		{
			int coins = LocalPlayer.GetCredits( MoneyType.Coin );
			// Sorting by price, highest first, makes the first match the priciest costume that
			// fits. Example: with 500 coins and locked coin-only costumes priced 1000, 400 and
			// 200, the 400 one is returned.
			foreach ( var costume in VisibleCostumes.OrderByDescending(c=> c.CoinPrice).ToArray())
			{
				if ( costume && !costume.UnlockedByIAP && !costume.UnlockedByVideo && !costume.UnlockedExclusive && (coins >= costume.CoinPrice) && (!costume.IsUnlocked) )
				{
					return costume;
				}
			}

			// Returns null when no locked, coin-only costume is affordable.
			return null;
		}

        /// <summary>
        /// Sets the current Costume.
        /// </summary>
        /// <param name="costume">The Costume to set.</param>
        public static void SetCostume(CostumeItem costume)
		{
			CurrentCostume = costume;
		}

		/// <summary>
		/// Sets the current Costume.
		/// </summary>
		/// <param name="costumeId">The Id of the Costume to set.</param>
		public static void SetCostume(int costumeId)
		{
			// The id is resolved through the database and then sent through the setter, so it is
			// saved and the change event fires.
			SetCostume(CostumeDatabase.GetCostumeItem(costumeId));
		}
	}
}
