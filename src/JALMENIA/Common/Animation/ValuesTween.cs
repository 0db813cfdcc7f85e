namespace JALMENIA.Common.Animation
{
	using System;
	using UnityEngine;

	/// <summary>
	/// Moves or scales its own object from one vector to another over a time, then calls OnComplete
	/// once and removes itself.
	/// </summary>
	public class ValuesTween : MonoBehaviour {

		public Action OnComplete = delegate {};

		public bool DestoryGameObjectOnComplete = true;

		private Vector3 _from;
		private Vector3 _to;
		private float _time;
		private float _elapsed;
		private bool _scale;

		public void VectorTo(Vector3 from, Vector3 to, float time, EaseType easeType) {
			_from = from;
			_to = to;
			_time = time;
		}

		public void ScaleTo(Vector3 from, Vector3 to, float time, EaseType easeType) {
			VectorTo(from, to, time, easeType);
			_scale = true;
		}

		private void Update() {
			_elapsed += Time.deltaTime;
			Vector3 value = _elapsed < _time ? Vector3.Lerp(_from, _to, _elapsed / _time) : _to;

			if (_scale) {
				transform.localScale = value;
			} else {
				transform.position = value;
			}

			if (_elapsed < _time) {
				return;
			}

			OnComplete();
			if (DestoryGameObjectOnComplete) {
				Destroy(gameObject);
			} else {
				Destroy(this);
			}
		}
	}
}
