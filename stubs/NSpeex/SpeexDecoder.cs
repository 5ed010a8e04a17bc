// Stand-in for NSpeex (see README.md): decoder restoring 16-bit PCM from the encoder's ADPCM frames.
using System;

namespace NSpeex
{
    public class SpeexDecoder
    {
        private readonly int frameSize;
        private readonly bool enhanced;
        private readonly short[] lastFrame;

        /// <summary>
        /// With enhanced set, a lost frame repeats the last one at half amplitude instead of silence.
        /// </summary>
        public SpeexDecoder(BandMode mode, bool enhanced)
        {
            this.frameSize = Adpcm.FrameSizeOf(mode);
            this.enhanced = enhanced;
            this.lastFrame = new short[this.frameSize];
        }

        /// <summary>
        /// Decodes every whole frame in the count bytes (trailing bytes of a partial frame are ignored)
        /// and returns the number of samples written; a lost frame gives one frame of concealment.
        /// </summary>
        public int Decode(byte[] inData, int inOffset, int count, short[] outData, int outOffset, bool lostFrame)
        {
            if (lostFrame)
            {
                this.CheckRoom(outData, outOffset, this.frameSize);
                for (int i = 0; i < this.frameSize; ++i)
                {
                    this.lastFrame[i] = this.enhanced ? (short)(this.lastFrame[i] / 2) : (short)0;
                }
                Array.Copy(this.lastFrame, 0, outData, outOffset, this.frameSize);
                return this.frameSize;
            }
            int frameBytes = Adpcm.EncodedFrameBytes(this.frameSize);
            int frames = count / frameBytes;
            this.CheckRoom(outData, outOffset, frames * this.frameSize);
            for (int f = 0; f < frames; ++f)
            {
                Adpcm.DecodeFrame(inData, inOffset + f * frameBytes, this.frameSize, this.lastFrame, 0);
                Array.Copy(this.lastFrame, 0, outData, outOffset + f * this.frameSize, this.frameSize);
            }
            return frames * this.frameSize;
        }

        private void CheckRoom(short[] outData, int outOffset, int samples)
        {
            if (outOffset < 0 || outData.Length - outOffset < samples)
            {
                throw new ArgumentException("The output buffer is too small for the decoded samples.", "outData");
            }
        }
    }
}
