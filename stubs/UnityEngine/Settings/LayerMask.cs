// Stand-in for the Unity engine (see README.md): LayerMask and the layers table (Unity's built-in layers and the project's).
namespace UnityEngine
{
    public struct LayerMask
    {
        private static readonly string[] names__ = BuildNames();

        private int mask__;

        public int value
        {
            get { return mask__; }
            set { mask__ = value; }
        }

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask mask = new LayerMask();
            mask.mask__ = intVal;
            return mask;
        }

        /// <summary>
        /// Default 0, TransparentFX 1, Ignore Raycast 2, Water 4, UI 5; the project's Terrain 8,
        /// Player 9, Monster 10, Npc 11, Trigger 12, FightActor 13, Avatar 14, Invisiable 15,
        /// AirWall 16, Effect 17. Unknown names give -1.
        /// </summary>
        public static int NameToLayer(string layerName)
        {
            for (int i = 0; i < names__.Length; i++)
            {
                if (names__[i] != null && names__[i] == layerName)
                {
                    return i;
                }
            }
            return -1;
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string layerName in layerNames)
            {
                int layer = NameToLayer(layerName);
                if (layer >= 0)
                {
                    mask |= 1 << layer;
                }
            }
            return mask;
        }

        private static string[] BuildNames()
        {
            string[] names = new string[32];
            names[0] = "Default";
            names[1] = "TransparentFX";
            names[2] = "Ignore Raycast";
            names[4] = "Water";
            names[5] = "UI";
            names[8] = "Terrain";
            names[9] = "Player";
            names[10] = "Monster";
            names[11] = "Npc";
            names[12] = "Trigger";
            names[13] = "FightActor";
            names[14] = "Avatar";
            names[15] = "Invisiable";
            names[16] = "AirWall";
            names[17] = "Effect";
            return names;
        }
    }
}
