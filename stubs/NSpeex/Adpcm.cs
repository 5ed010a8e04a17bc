// Stand-in for NSpeex (see README.md): the 4-bit IMA ADPCM used in place of the Speex bitstream.
namespace NSpeex
{
    /// <summary>
    /// One encoded frame is a 3-byte header (predictor as little-endian int16, step index) followed by
    /// one 4-bit code per sample, two to a byte, low nibble first: 4:1 against 16-bit PCM.
    /// </summary>
    internal static class Adpcm
    {
        public const int HeaderSize = 3;

        private static readonly int[] IndexTable =
        {
            -1, -1, -1, -1, 2, 4, 6, 8,
            -1, -1, -1, -1, 2, 4, 6, 8
        };

        private static readonly int[] StepTable =
        {
            7, 8, 9, 10, 11, 12, 13, 14, 16, 17,
            19, 21, 23, 25, 28, 31, 34, 37, 41, 45,
            50, 55, 60, 66, 73, 80, 88, 97, 107, 118,
            130, 143, 157, 173, 190, 209, 230, 253, 279, 307,
            337, 371, 408, 449, 494, 544, 598, 658, 724, 796,
            876, 963, 1060, 1166, 1282, 1411, 1552, 1707, 1878, 2066,
            2272, 2499, 2749, 3024, 3327, 3660, 4026, 4428, 4871, 5358,
            5894, 6484, 7132, 7845, 8630, 9493, 10442, 11487, 12635, 13899,
            15289, 16818, 18500, 20350, 22385, 24623, 27086, 29794, 32767
        };

        public static int FrameSizeOf(BandMode mode)
        {
            switch (mode)
            {
                case BandMode.Wide:
                    return 320;
                case BandMode.UltraWide:
                    return 640;
                default:
                    return 160;
            }
        }

        public static int EncodedFrameBytes(int frameSize)
        {
            // Unlike a Speex frame, whose size in bytes depends on the mode and quality, this size
            // depends only on the sample count. A 160-sample narrowband frame takes 3 + 161 / 2 =
            // 3 + 80 = 83 bytes. With an odd count, the last code gets a byte of its own.
            return HeaderSize + (frameSize + 1) / 2;
        }

        /// <summary>
        /// Encodes one frame from the given state and leaves the state as it stands after the frame.
        /// </summary>
        public static void EncodeFrame(short[] input, int inOffset, int frameSize, byte[] output, int outOffset, ref int predictor, ref int index)
        {
            output[outOffset] = (byte)(predictor & 0xFF);
            output[outOffset + 1] = (byte)((predictor >> 8) & 0xFF);
            output[outOffset + 2] = (byte)index;
            int pos = outOffset + HeaderSize;
            for (int i = 0; i < frameSize; ++i)
            {
                int code = EncodeSample(input[inOffset + i], ref predictor, ref index);
                if ((i & 1) == 0)
                {
                    output[pos] = (byte)code;
                }
                else
                {
                    output[pos] |= (byte)(code << 4);
                    ++pos;
                }
            }
        }

        public static void DecodeFrame(byte[] input, int inOffset, int frameSize, short[] output, int outOffset)
        {
            int predictor = (short)(input[inOffset] | (input[inOffset + 1] << 8));
            int index = input[inOffset + 2];
            if (index > 88)
            {
                index = 88;
            }
            int pos = inOffset + HeaderSize;
            for (int i = 0; i < frameSize; ++i)
            {
                int code = (i & 1) == 0 ? input[pos] & 0x0F : input[pos++] >> 4;
                output[outOffset + i] = (short)DecodeSample(code, ref predictor, ref index);
            }
        }

        private static int EncodeSample(int sample, ref int predictor, ref int index)
        {
            int step = StepTable[index];
            int diff = sample - predictor;
            int code = 0;
            if (diff < 0)
            {
                code = 8;
                diff = -diff;
            }
            if (diff >= step)
            {
                code |= 4;
                diff -= step;
            }
            step >>= 1;
            if (diff >= step)
            {
                code |= 2;
                diff -= step;
            }
            step >>= 1;
            if (diff >= step)
            {
                code |= 1;
            }
            // The encoder follows the decoder's reconstruction exactly, so both predictors stay equal.
            DecodeSample(code, ref predictor, ref index);
            return code;
        }

        private static int DecodeSample(int code, ref int predictor, ref int index)
        {
            int step = StepTable[index];
            int delta = step >> 3;
            if ((code & 4) != 0)
            {
                delta += step;
            }
            if ((code & 2) != 0)
            {
                delta += step >> 1;
            }
            if ((code & 1) != 0)
            {
                delta += step >> 2;
            }
            predictor += (code & 8) != 0 ? -delta : delta;
            if (predictor > short.MaxValue)
            {
                predictor = short.MaxValue;
            }
            else if (predictor < short.MinValue)
            {
                predictor = short.MinValue;
            }
            index += IndexTable[code];
            if (index < 0)
            {
                index = 0;
            }
            else if (index > 88)
            {
                index = 88;
            }
            return predictor;
        }
    }
}
