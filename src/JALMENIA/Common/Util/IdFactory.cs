/*
 * Makes identifiers. NextId keeps a counter in PlayerPrefs and returns 1 on first use, then the
 * stored value plus one, saving the new value each time. RandomString picks 8 characters from
 * uppercase letters and digits.
 */
namespace JALMENIA.Common.Util {
	using System;
	using System.Linq;
	using UnityEngine;


	public class IdFactory {

		private const string PP_ID_KEY = "JALMENIA.Common.Util.IdFactory_Key";
		private static System.Random _random = new System.Random();


		public static int NextId {
			get {
				int id = 1;

				if(PlayerPrefs.HasKey(PP_ID_KEY)) {
					id = PlayerPrefs.GetInt(PP_ID_KEY);
					id++;
				} 


				PlayerPrefs.SetInt(PP_ID_KEY, id);
				return id;
			}
		}

		public static string RandomString {
			get {
				string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
				return new string(Enumerable.Repeat(chars, 8).Select(s => s[_random.Next(s.Length)]).ToArray());
			}
		}

	}

}
