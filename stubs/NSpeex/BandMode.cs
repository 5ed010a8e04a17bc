// Stand-in for NSpeex (see README.md): the codec's band modes.
namespace NSpeex
{
    /// <summary>
    /// Narrow is 8 kHz speech (160 samples a frame), Wide 16 kHz (320), UltraWide 32 kHz (640).
    /// </summary>
    public enum BandMode
    {
        Narrow,
        Wide,
        UltraWide
    }
}
