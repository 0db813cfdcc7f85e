/*
 * Gives each derived type T one shared instance. The instance is created with new T() the first
 * time Instance is read, and the same instance is returned afterwards.
 */
namespace JALMENIA.Common.Pattern
{
	public abstract class NonMonoSingleton <T> where T : NonMonoSingleton <T>, new() {

		//--------------------------------------
		//  Singleton
		//--------------------------------------

		protected NonMonoSingleton () {}

		private static T _Instance = null;

		public static T Instance {
			get {
				if(_Instance == null) {
					_Instance = new T();
				}

				return _Instance;
			}
		}

	}
}
