/*
 * Drives IcCardReader through writes, reads, key changes, halt and device calls and checks the
 * comma-separated answers: success starts with "0," and an eight-digit hex serial, and a failure
 * comes back as a bare code.
 */
using ICCARDREADERLib;
using Xunit;

// Each test gets a new reader, with a new card, through the stand-in in stubs/ (see README).
public class IcCardReaderTests
{
    const string NewKey = "FFFFFFFFFFFF";
    const string OtherKey = "A0A1A2A3A4A5";
    /// <summary>
    /// 96 hex digits, the data length the example program asks for.
    /// </summary>
    const string Data = "00112233445566778899AABBCCDDEEFF102132435465768798A9BACBDCEDFE0F0123456789ABCDEFFEDCBA9876543210";
    const string Zeros = "000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000";
    const string Serial = "0,[0-9A-F]{8}";

    [Fact]
    public void WriteThenReadGivesDataBackAndWrongKeyLeavesIt()
    {
        IcCardReader reader = new IcCardReader();
        Assert.Matches("^" + Serial + "$", reader.piccwriteex(0, "", 1, 1, NewKey, Data));
        Assert.Matches("^" + Serial + "," + Data + "$", reader.piccreadex(0, "", 1, 1, NewKey));
        // The write with the other key answers "2"; the read at the end still finds Data, so that
        // write changed nothing.
        Assert.Equal("2", reader.piccwriteex(0, "", 1, 0, OtherKey, Zeros));
        Assert.Equal("2", reader.piccreadex(0, "", 1, 1, OtherKey));
        Assert.EndsWith("," + Data, reader.piccreadex(0, "", 1, 0, NewKey));
    }

    [Fact]
    public void ChangedKeyRefusesOldKeyAndReadsWithNew()
    {
        IcCardReader reader = new IcCardReader();
        // Sector 2 was never written, so once its key changes the new key reads all zeros.
        Assert.Matches("^" + Serial + "$", reader.piccchangesinglekey(0, "", 2, 0, NewKey, OtherKey));
        Assert.Equal("2", reader.piccreadex(0, "", 2, 0, NewKey));
        Assert.Matches("^" + Serial + "," + Zeros + "$", reader.piccreadex(0, "", 2, 0, OtherKey));

        // This new key string is 32 hex digits; the reads below show its first twelve then open
        // mode 1 and its last twelve open mode 0.
        Assert.Matches("^" + Serial + "$", reader.piccchangesinglekeyex(0, "", 3, 1, NewKey, OtherKey + "FF078069" + "B0B1B2B3B4B5"));
        Assert.Equal("2", reader.piccreadex(0, "", 3, 1, NewKey));
        Assert.Equal("2", reader.piccreadex(0, "", 3, 0, NewKey));
        Assert.Matches("^" + Serial + ",", reader.piccreadex(0, "", 3, 1, OtherKey));
        Assert.Matches("^" + Serial + ",", reader.piccreadex(0, "", 3, 0, "B0B1B2B3B4B5"));
    }

    [Fact]
    public void ReadAfterHaltAnswersNoCard()
    {
        IcCardReader reader = new IcCardReader();
        // Substring(2) drops the leading "0," and keeps the serial the halted card answered with.
        string serial = reader.picchalt().Substring(2);
        Assert.Equal("1", reader.piccreadex(0, serial, 0, 1, NewKey));
    }

    [Fact]
    public void BeepLcdAndDeviceNumberSucceed()
    {
        IcCardReader reader = new IcCardReader();
        Assert.Equal("0", reader.pcdbeep(50));
        Assert.Equal("0", reader.pcdlcddispfull("Card read OK"));
        Assert.Matches("^0,", reader.pcdgetdevicenumber());
    }

    [Fact]
    public void SectorOutsideCardIsRefused()
    {
        IcCardReader reader = new IcCardReader();
        Assert.Equal("3", reader.piccreadex(0, "", 16, 1, NewKey));
    }
}
