// Stand-in for the Unity engine (see README.md): Gradient, colour and alpha keys blended linearly.
using System;

namespace UnityEngine
{
    public struct GradientColorKey
    {
        public Color color;
        public float time;

        public GradientColorKey(Color col, float time)
        {
            color = col;
            this.time = time;
        }
    }

    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;

        public GradientAlphaKey(float alpha, float time)
        {
            this.alpha = alpha;
            this.time = time;
        }
    }

    /// <summary>
    /// By default white, alpha 1. Evaluate clamps time to 0..1 and blends linearly between the
    /// keys around it (the colour keys give r, g, b; the alpha keys give a).
    /// </summary>
    [Serializable]
    public class Gradient
    {
        private GradientColorKey[] colorKeys__ = { new GradientColorKey(new Color(1f, 1f, 1f, 1f), 0f), new GradientColorKey(new Color(1f, 1f, 1f, 1f), 1f) };
        /// <summary>
        /// Nothing in this stub replaces these alpha keys, so Evaluate's alpha stays 1; Unity's
        /// Gradient lets alphaKeys or SetKeys change them.
        /// </summary>
        private GradientAlphaKey[] alphaKeys__ = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };

        public GradientColorKey[] colorKeys
        {
            get { return (GradientColorKey[])colorKeys__.Clone(); }
            set
            {
                colorKeys__ = value == null ? new GradientColorKey[0] : (GradientColorKey[])value.Clone();
                Array.Sort(colorKeys__, (a, b) => a.time.CompareTo(b.time));
            }
        }

        /// <summary>
        /// Colour and alpha always blend linearly here, since this stub has no counterpart to
        /// Unity's GradientMode.Fixed, which holds each key's value until the next key.
        /// </summary>
        public Color Evaluate(float time)
        {
            float t = float.IsNaN(time) ? 0f : Math.Max(0f, Math.Min(1f, time));
            Color color = new Color(1f, 1f, 1f, 1f);
            int n = colorKeys__.Length;
            if (n > 0)
            {
                if (t <= colorKeys__[0].time)
                {
                    color = colorKeys__[0].color;
                }
                else if (t >= colorKeys__[n - 1].time)
                {
                    color = colorKeys__[n - 1].color;
                }
                else
                {
                    for (int i = 0; i < n - 1; i++)
                    {
                        GradientColorKey a = colorKeys__[i];
                        GradientColorKey b = colorKeys__[i + 1];
                        if (t >= a.time && t <= b.time)
                        {
                            float f = b.time > a.time ? (t - a.time) / (b.time - a.time) : 0f;
                            color = new Color(a.color.r + (b.color.r - a.color.r) * f, a.color.g + (b.color.g - a.color.g) * f, a.color.b + (b.color.b - a.color.b) * f, 1f);
                            break;
                        }
                    }
                }
            }
            float alpha = 1f;
            int m = alphaKeys__.Length;
            if (m > 0)
            {
                if (t <= alphaKeys__[0].time)
                {
                    alpha = alphaKeys__[0].alpha;
                }
                else if (t >= alphaKeys__[m - 1].time)
                {
                    alpha = alphaKeys__[m - 1].alpha;
                }
                else
                {
                    for (int i = 0; i < m - 1; i++)
                    {
                        GradientAlphaKey a = alphaKeys__[i];
                        GradientAlphaKey b = alphaKeys__[i + 1];
                        if (t >= a.time && t <= b.time)
                        {
                            float f = b.time > a.time ? (t - a.time) / (b.time - a.time) : 0f;
                            alpha = a.alpha + (b.alpha - a.alpha) * f;
                            break;
                        }
                    }
                }
            }
            return new Color(color.r, color.g, color.b, alpha);
        }
    }
}
