/*
 * Converts between float audio samples and narrowband Speex bytes using one static encoder and one
 * static decoder shared by every call. Encode scales floats to 16-bit PCM and encodes whole
 * frames; Decode reverses this. EncodeState and DecodeState only bundle inputs with a completion
 * callback.
 */
using NSpeex;
using UnityEngine;

namespace ETModel
{
    public class XXAudioCompression
    {
        private static SpeexEncoder encoder = new SpeexEncoder(BandMode.Narrow);
        private static SpeexDecoder decoder = new SpeexDecoder(BandMode.Narrow, true);

        public static byte[] Encode(float[] audioData)
        {
            if (audioData == null || audioData.Length == 0)
            {
                // Null or empty input yields an empty array here, while Decode returns null for
                // the same case.
                return new byte[0];
            }

            var pcmData = new short[audioData.Length];

            ToShortArray(audioData, pcmData, 0, audioData.Length);

            // Two bytes per sample, the size of the raw PCM, serves as the output capacity; the
            // array is then shrunk to the length the encoder reports.
            var outData = new byte[pcmData.Length * 2];
            // Rounds down to whole frames: with a 160-sample frame, 1000 samples encode 960 and
            // the last 40 are dropped.
            int inputLength = pcmData.Length - (pcmData.Length % encoder.FrameSize);
            int len = encoder.Encode(pcmData, 0, inputLength, outData, 0, outData.Length);
            System.Array.Resize(ref outData, len);

            return outData;
        }

        public static float[] Decode(byte[] compressedData)
        {
            if (compressedData == null || compressedData.Length == 0)
            {
                return null;
            }

            // Room for five samples per compressed byte; only the sample count the decoder returns
            // is converted.
            short[] decodedData = new short[compressedData.Length * 5];
            int outputSamples = decoder.Decode(compressedData, 0, compressedData.Length, decodedData, 0, false);
            float[] outData = new float[outputSamples];
            ToFloatArray(decodedData, outData, outData.Length);

            return outData;
        }

        private static void ToShortArray(float[] input, short[] output, int offset, int len)
        {
            for (var i = 0; i < len; i++)
            {
                // 0.5 becomes 16383 after truncation; values beyond ±1 are clamped to the short
                // range, so -1.5 becomes -32768.
                output[i] = (short)Mathf.Clamp((int)(input[i + offset] * short.MaxValue), short.MinValue, short.MaxValue);
            }
        }

        private static void ToFloatArray(short[] input, float[] output, int length)
        {
            for (var i = 0; i < length; i++)
            {
                output[i] = input[i] / (float)short.MaxValue;
            }
        }
    }

    internal class EncodeState
    {
        public object Info;
        public float[] Samples;
        public System.Action<object, byte[]> Callback;

        public EncodeState(object info, float[] samples, System.Action<object, byte[]> callback)
        {
            Info = info;
            Samples = samples;
            Callback = callback;
        }
    }

    internal class DecodeState
    {
        public byte[] Datas;
        public System.Action<float[]> Callback;

        public DecodeState(byte[] datas, System.Action<float[]> callback)
        {
            Datas = datas;
            Callback = callback;
        }
    }
}
