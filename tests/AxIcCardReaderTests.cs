/*
 * Hosts the ActiveX wrapper on a form and checks that, with no live control behind it, the about
 * box is still reported while each call throws.
 */
using System.ComponentModel;
using System.Windows.Forms;
using AxICCARDREADERLib;
using Xunit;

public class AxIcCardReaderTests
{
    // Off Windows, Mono's AxHost never creates the ActiveX instance, so each call meets the guard.
    [Fact]
    public void HostedOnFormRegistersAboutBoxAndGuardsCallsWithoutControl()
    {
        using (var form = new Form())
        {
            var reader = new AxIcCardReader();
            ((ISupportInitialize)reader).BeginInit();
            reader.Name = "axIcCardReader1";
            form.Controls.Add(reader);
            ((ISupportInitialize)reader).EndInit();

            Assert.True(reader.HasAboutBox);
            var read = Assert.Throws<AxHost.InvalidActiveXStateException>(() => reader.piccreadex(0, "", 1, 1, "FFFFFFFFFFFF"));
            Assert.Equal("Invoke:piccreadex", read.ToString());
            var about = Assert.Throws<AxHost.InvalidActiveXStateException>(() => reader.ShowAboutBox());
            Assert.Equal("Invoke:AboutBox", about.ToString());
        }
    }
}
