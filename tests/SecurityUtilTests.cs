using UnityEngine;
using Xunit;

// Job 27: STest drives Fenrirel.SecurityUtil from the inspector's debug tick.
public class SecurityUtilTests : GameTest
{
    STest Tick(string key, string text)
    {
        var test = new GameObject("STest").AddComponent<STest>();
        test.key = key;
        test.str = text;
        test.debug = true;
        Player.Frame();
        return test;
    }

    [Fact]
    public void EncryptThenDecryptGivesTheTextBack()
    {
        STest test = Tick("fenrirel-key", "Hello 单词");
        Assert.False(test.debug);
        Assert.Contains("解密后:Hello 单词", Logs);
        Assert.DoesNotContain("加密后:", Logs);
    }

    [Fact]
    public void KeyUnderEightCharactersGivesEmptyResults()
    {
        Tick("short", "Hello");
        Assert.Contains("加密后:", Logs);
        Assert.Contains("解密后:", Logs);
    }
}
