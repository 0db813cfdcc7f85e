/*
 * Runs a callback once after a delay and then destroys itself. Create makes a GameObject that
 * survives scene loads, StartInvoke stores the callback and schedules TimeOut, and TimeOut invokes
 * the callback if it is set, then destroys the object.
 */
namespace JALMENIA.Common.Models
{

	using System;
	using UnityEngine;



	public class Invoker : MonoBehaviour {

		private Action _callback;


		public static Invoker Create(string name) {
			return new GameObject("JALMENIA.Common.Models.Invoker: " + name).AddComponent<Invoker>();
		}


		private void Awake()  {
			MonoBehaviour.DontDestroyOnLoad(gameObject);
		}

		public void StartInvoke(Action callback, float time) {
			_callback = callback;
			Invoke("TimeOut", time);
		}

		private void TimeOut() {
			if (_callback != null) {
				_callback();
			}

			Destroy(gameObject);
		}

	}

}
