/*
 * Serializable record of six social and rating actions, each a flag that starts false behind a
 * plain property.
 */
using System;
using UnityEngine;

[Serializable]
public class SocialShare
{
		private bool facebookLike = false;
		private bool facebookShare = false;
		private bool googleShare = false;
		private bool twitterShare = false;
		private bool instagramShare = false;
		private bool rateUs = false;


		/// <summary>
		/// Returns true while any of the six flags is still false, and false only once all six are
		/// set.
		/// </summary>
		public bool showExclamation ()
		{
				bool res = facebookLike && facebookShare && googleShare && twitterShare && instagramShare && rateUs;

				return !res;
		}

		#region getters and setters

		public bool FacebookLike { get { return facebookLike; } set { facebookLike = value; } }

		public bool FacebookShare { get { return facebookShare; } set { facebookShare = value; } }

		public bool GoogleShare { get { return googleShare; } set { googleShare = value; } }

		public bool TwitterShare { get { return twitterShare; } set { twitterShare = value; } }

		public bool InstagramShare { get { return instagramShare; } set { instagramShare = value; } }

		public bool RateUs { get { return rateUs; } set { rateUs = value; } }

		#endregion

}
