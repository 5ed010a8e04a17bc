/*
 * Shared constants for invalid markers, the vector tolerance and a correction scale, plus
 * GlobalConfig, a set of static settings that stay at their default of zero until something
 * assigns them.
 */
using UnityEngine.EventSystems;
using UnityEngine;

namespace ETModel
{
    /// <summary>
    /// 公共定义
    /// </summary>
    public class XXCommonDefine
    {
        /// <summary>
        /// 无效ID
        /// </summary>
        public const int INVALID_ID = -1;
        /// <summary>
        /// 无效字符串
        /// </summary>
        public const string INVALID = "-1";

        /// <summary>
        /// 数字
        /// </summary>
        public const float VectorEpsilon = 0.0001f;


        /// <summary>
        /// 属性修正值
        /// </summary>
        public const float Correction = 10000f;
    }

    /// <summary>
    /// All fields are static, so every reader sees the same values once they are assigned.
    /// </summary>
    public class GlobalConfig
    {
        public static float Correction;
        public static float CAVBase;
        public static float CAVLvparm;
        public static float StarCorrection;
        public static int PVPPoisonMax;
        public static float MulDamegeInterval;
        public static float BoxTipsShowDistance;
        public static int BattleGridMaxNum;
    }
}
