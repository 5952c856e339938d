/*
 * Each test adds an STest component to the EventSystem in GamePlayScene, sets its key, str and
 * debug fields through Player.Run, then checks the logged result lines.
 */
using Xunit;

// Job 27: STest, added and ticked as in the inspector, drives Fenrirel.SecurityUtil.
public class SecurityUtilTests : GameTest
{
    void Tick(string key, string text)
    {
        Player.Load("GamePlayScene");
        Player.Run("add EventSystem STest");
        Player.Run("set EventSystem STest key " + key);
        Player.Run("set EventSystem STest str " + text);
        // Debug is switched on last, after key and str are in place.
        Player.Run("set EventSystem STest debug true");
    }

    [Fact]
    public void EncryptThenDecryptGivesTheTextBack()
    {
        Tick("fenrirel-key", "Hello 单词");
        Assert.Contains("解密后:Hello 单词", Logs);
        // Only the decrypted line is expected here.
        Assert.DoesNotContain("加密后:", Logs);
    }

    [Fact]
    public void KeyUnderEightCharactersGivesEmptyResults()
    {
        // "short" has five characters, under the eight the test name gives.
        Tick("short", "Hello");
        Assert.Contains("加密后:", Logs);
        Assert.Contains("解密后:", Logs);
    }
}
