/*
 * Opens a social page. If the given Android package is installed, it opens a profile URI built
 * from pageID and posts an event. Otherwise it opens fallbackURL.
 */
using UnityEngine;
using System;

public class PowerLiker : MonoBehaviour {

	public string pageID;
	public string fallbackURL;

	/// <summary>
	/// Queries the Android PackageManager through JNI and walks the installed package list. It
	/// returns true on the first exact name match and false if none match.
	/// </summary>
	private bool checkPackageAppIsPresent(string package) {
		
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");  
		AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");  
		AndroidJavaObject packageManager = activity.Call<AndroidJavaObject> ("getPackageManager");
		AndroidJavaObject list = packageManager.Call<AndroidJavaObject>("getInstalledPackages", 0);
		
		int numberOfPackages = list.Call<int>("size");
		
		for(int i=0;i<numberOfPackages;i++)
		{
			AndroidJavaObject element = list.Call<AndroidJavaObject>("get",i); 
			string packageName = element.Get<string>("packageName");
			
			if (packageName.CompareTo(package) == 0) {
				return true;
			}
		}
		
		return false;
		
	}
	
	public void Like () {

		if(checkPackageAppIsPresent("com.facebook.katana")) {
			Application.OpenURL("fb://profile/" + pageID);
			Singleton<Manager>.Instance.PostDefaultEvent("Clicked Like Button");
		}else{
			Application.OpenURL(fallbackURL);
		}

	}
}
