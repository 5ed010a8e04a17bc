/*
 * Enumerates dummy point kinds, each tied by a Describe attribute to a name text; Ground comes
 * first, so it is the default value.
 */
namespace ETModel
{
	public enum E_DummyType
	{
		[Describe("")] Ground,
		[Describe("soc_head")] Head,
		[Describe("soc_und")] Under,
		[Describe("Bip001 Head")] BonesHead,
		[Describe("Bip001 Spine")] Spine,
		[Describe("Bip001 L Hand")] LeftHand,
		[Describe("Bip001 R Hand")] RightHand,
		[Describe("custom01")] Custom01,
		[Describe("custom02")] Custom02,
		[Describe("custom03")] Custom03,
		[Describe("custom04")] Custom04,
		[Describe("custom05")] Custom05,
	}
}
