using System;
using UnityEngine;

namespace CodeStage.AntiCheat.Common
{
	/// <summary>
	/// Simple packing structure of 4 separate bytes.
	/// </summary>
	[Serializable]
	public struct ACTkByte4
	{
		/// <summary>
		/// Four independent bytes, marked Serializable so the struct can be stored.
		/// </summary>
		public byte b1;
		public byte b2;
		public byte b3;
		public byte b4;
	}
}
