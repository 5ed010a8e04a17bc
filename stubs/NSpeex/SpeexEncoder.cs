// Stand-in for NSpeex (see README.md): encoder turning whole frames of 16-bit PCM into 4-bit ADPCM frames.
using System;

namespace NSpeex
{
    public class SpeexEncoder
    {
        // The ADPCM state runs on from one frame (and one call) to the next, as a speech coder's does.
        private int predictor;
        private int index;

        public SpeexEncoder(BandMode mode)
        {
            this.FrameSize = Adpcm.FrameSizeOf(mode);
        }

        /// <summary>
        /// Samples per frame: 160 for Narrow, 320 for Wide, 640 for UltraWide.
        /// </summary>
        public int FrameSize { get; private set; }

        /// <summary>
        /// Encodes inCount samples (a whole number of frames) and returns the number of bytes written.
        /// Each frame takes 3 + FrameSize / 2 bytes.
        /// </summary>
        public int Encode(short[] inData, int inOffset, int inCount, byte[] outData, int outOffset, int outCount)
        {
            if (inCount % this.FrameSize != 0)
            {
                throw new ArgumentException("The sample count must be a whole number of frames of " + this.FrameSize + ".", "inCount");
            }
            int frames = inCount / this.FrameSize;
            int frameBytes = Adpcm.EncodedFrameBytes(this.FrameSize);
            if (frames * frameBytes > outCount || outOffset + outCount > outData.Length)
            {
                throw new ArgumentException("The output buffer is too small for the encoded frames.", "outCount");
            }
            for (int f = 0; f < frames; ++f)
            {
                Adpcm.EncodeFrame(inData, inOffset + f * this.FrameSize, this.FrameSize, outData, outOffset + f * frameBytes, ref this.predictor, ref this.index);
            }
            return frames * frameBytes;
        }
    }
}
