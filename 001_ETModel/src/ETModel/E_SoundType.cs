namespace ETModel
{
    /// <summary>
    /// Button sounds; the number is the NN of "MP3/audio_button_NN".
    /// </summary>
    public enum E_SoundType
    {
        Type1 = 1,
    }
}
