using UnityEngine;
using System.Security.Cryptography;

#if UNITY_IPHONE || UNITY_TVOS
using UnityEngine.SocialPlatforms.GameCenter;
#elif UNITY_ANDROID
using Google.Play.Common;
#endif





public class StationEngineGameCenter : AbstractStationEngineComponent {


	public StationEngineGameCenter() {

	}
}
