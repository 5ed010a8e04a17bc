/*
 * Unit kinds numbered from Invalid at -1 and MainPlayer at 0 up to Avatar at 7.
 */
namespace ETModel
{
    public enum E_UnitType
    {
        Invalid = -1,
        MainPlayer,
        FightActor,
        Monster,
        NPC,
        Player,
        Transfer,
        Trigger,
        Avatar,
    }
}
