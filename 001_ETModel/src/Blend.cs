public enum Blend
{
 /// <summary>
 /// Listed first, Override is the default value 0 of a Blend.
 /// </summary>
 Override,
 Add,
 Multiply,
}
