/*
 * Stores per-app build settings as parallel lists, where the same index in every list describes
 * one app. addSkin appends one value to each list together and counts the entry, which keeps the
 * lists aligned; adding to a single list directly breaks that alignment.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Serializable, so serializers that honour the attribute, such as Unity's, can store these public
/// fields.
/// </summary>
[System.Serializable]
class JalrovexSettingData
{
    public List<string> appsName = new List<string>(0);
	public List<string> appsCompanyName = new List<string>(0);
	public List<string> appsBundleIdentifier = new List<string>(0);
	public List<string> appsFileName = new List<string>(0);
	public List<string> appsBuildPath = new List<string>(0);
	public List<string> appsResourcesAssets = new List<string>(0);
	public List<string> appsVersion = new List<string>(0);
	public List<string> appsBundleVersionCode = new List<string>(0);
	public List<string> appsGooglePlaySenderID = new List<string>(0);
	public List<string> appsWNSIdentityName = new List<string>(0);
	public List<bool> useForceInput = new List<bool>(0);
	public List<bool> enabledNotificationAndroid = new List<bool>(0);
	public List<bool> enabledNotificationiOS = new List<bool>(0);
	public List<bool> enabledNotificationWNS = new List<bool>(0);
	
	public List<syvelinEGui3dSkinPro> appsSkin = new List<syvelinEGui3dSkinPro>(0);
	
    /// <summary>
    /// selectedApp defaults to 0, the first index; numberOfSkins matches the list lengths only
    /// while entries are added solely through addSkin.
    /// </summary>
    public int selectedApp = 0;
    public int numberOfSkins = 0;
		
	/// <summary>
	/// The Add calls run in a different order from the parameters, which is harmless because each
	/// list receives exactly one item. For example, starting from empty lists, after the third call
	/// every list holds three items and numberOfSkins is 3.
	/// </summary>
	public void addSkin(string appName, string appCompanyName, string appBundleIdentifier,
	                    string appFileName, string appBuildPath, string appVersion, 
	                    string appResourcesAssets, string appBundleVersionCode,
	                    syvelinEGui3dSkinPro skin, 
	                    bool forceInput,
	                    bool useAndroidNotification,
	                    bool useiOSNotification,
	                    string googlePlaySenderID,
	                    bool useWNSNotification,
	                    string WNSIdentityName)
	{
		appsName.Add(appName);
		appsCompanyName.Add(appCompanyName);
		appsBundleIdentifier.Add(appBundleIdentifier);
		appsFileName.Add(appFileName);
		appsBuildPath.Add(appBuildPath);
		appsResourcesAssets.Add(appResourcesAssets);
		appsSkin.Add(skin);
		useForceInput.Add(forceInput);
		appsBundleVersionCode.Add(appBundleVersionCode);
		appsVersion.Add(appVersion);
		appsGooglePlaySenderID.Add(googlePlaySenderID);
		enabledNotificationiOS.Add(useiOSNotification);
		enabledNotificationAndroid.Add(useAndroidNotification);
		
		enabledNotificationWNS.Add(useWNSNotification);
		appsWNSIdentityName.Add(WNSIdentityName);
		
		numberOfSkins++;
	}
} 
