/*
 * Checks int_z by saving it to a memory stream and loading it back: an untouched value returns
 * equal, while an altered stored array loads as 0 and sets H_Core.WasHack.
 */
using System.IO;
using Xunit;

// int_z: the game's guarded number, kept in two scrambled copies and checked when loaded.
public class IntZTests
{
	[Fact]
	public void KeepsItsValueThroughSaveAndLoad()
	{
		int_z gold = new int_z(1234);
		MemoryStream ms = new MemoryStream();
		StreamWriter writer = new StreamWriter(ms);
		gold.Save(writer);
		writer.Flush();
		// Rewinding puts the reader at the start of what Save wrote, or Load would find nothing.
		ms.Position = 0;
		int_z loaded = new int_z(0);
		loaded.Load(new StreamReader(ms));
		Assert.Equal(1234, loaded.Get());
	}

	[Fact]
	public void ResetsAValueWhoseCopiesDisagree()
	{
		// WasHack is static, so it is cleared first, or a flag left by an earlier run could pass
		// the assert.
		H_Core.WasHack = false;
		int_z gold = new int_z(500);
		// This XORs the array element whose index is held at Zerg[4], so the stored data no longer
		// agrees.
		gold.Zerg[gold.Zerg[4]] ^= 0x55;
		MemoryStream ms = new MemoryStream();
		StreamWriter writer = new StreamWriter(ms);
		gold.Save(writer);
		writer.Flush();
		ms.Position = 0;
		// It starts at 7, so a 0 afterwards shows the reset and not the starting value.
		int_z loaded = new int_z(7);
		loaded.Load(new StreamReader(ms));
		Assert.Equal(0, loaded.Get());
		Assert.True(H_Core.WasHack);
	}
}
