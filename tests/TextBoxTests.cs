/*
 * Checks that IOTTextBox masks and unmasks phone numbers against a fixed mask.
 */
using BridaRel;
using Xunit;

public class TextBoxTests
{
	[Fact]
	public void ApplyAndRemoveInputMask()
	{
		using (IOTTextBox box = new IOTTextBox())
		{
			Assert.Equal("(555) 123-4567", box.ApplyInputMask("5551234567", "(999) 999-9999"));
			Assert.Equal("(555) 123-4567", box.ApplyInputMask("(555) 123-4567", "(999) 999-9999"));
			// The letter x is dropped and unfilled slots print as spaces.
			Assert.Equal("(55 )    -    ", box.ApplyInputMask("5x5", "(999) 999-9999"));
			Assert.Equal("5551234567", box.RemoveInputMask("(555) 123-4567", "(999) 999-9999"));
		}
	}
}
