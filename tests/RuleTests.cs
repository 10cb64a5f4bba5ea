using Xunit;

// Rules the menus and the name entry rest on.
public class RuleTests
{
    [Fact]
    public void WaitStatesAreSeparateBits()
    {
        Frame.waitState = Frame.WaitState.normal;
        Frame.SetWaitState(Frame.WaitState.menu, true);
        Frame.SetWaitState(Frame.WaitState.result, true);
        Frame.SetWaitState(Frame.WaitState.status, true);
        Frame.SetWaitState(Frame.WaitState.menu, false);
        Assert.Equal(Frame.WaitState.result | Frame.WaitState.status, Frame.waitState);
        Frame.waitState = Frame.WaitState.normal;
    }

    [Fact]
    public void NamesAreCutByBytesWithoutSplittingACharacter()
    {
        Assert.Equal("あい", "あいう".SafeSubstringInByte(5));
        Assert.Equal("abcあ", "abcあい".SafeSubstringInByte(6));
        Assert.Equal("abc", "abc".SafeSubstringInByte(16));
    }
}
