/*
 * Reads the global config text from the GlobalProto TextAsset under the KV object loaded through
 * ResourcesHelper.
 */
using System;
using UnityEngine;

namespace ETModel
{
	public static class ConfigHelper
	{
		// 热更使用
		public static string GetGlobal()
		{
			try
			{
				GameObject kv = (GameObject)ResourcesHelper.Load("KV");

				// ResourcesHelper.Load调用的ab.LoadAsset函数是会读取整个ab包的
				TextAsset textAsset = GameObjectHelper.Get<TextAsset>(kv, "GlobalProto");
				
				return textAsset.text;
			}
			catch (Exception e)
			{
				// Any failure, including a missing object or asset, is rethrown with the original
				// as its inner exception.
				throw new Exception("load global config file fail", e);
			}
		}
    }
}
