/*
 * Tests fixed-capacity IEC strings of two kinds. IecStringEx is a raw header holding maximumLength
 * and currentLength, laid over a stack buffer or embedded as the s field of IecString80. IecString
 * is managed and has a declared capacity. The asserts expect copy, append and format to stay
 * within maximumLength. They also expect the static IecString functions to give negative results
 * rather than read past the current length or write past the destination capacity.
 */
using System.Iec61131Lib;
using Xunit;

namespace Syritia.Tests.Plc
{
    public unsafe class IecStringExTests
    {
        [Fact]
        public void CopyTruncatesOrRefusesWhatDoesNotFit()
        {
            // A 16-byte stack buffer is read as an IecStringEx header, then given capacity 5 and
            // length 0 by hand.
            byte* buffer = stackalloc byte[16];
            IecStringEx* small = (IecStringEx*)buffer;
            small->maximumLength = 5;
            small->currentLength = 0;

            // A managed source longer than the capacity is cut to fit: "abcdefgh" becomes "abcde".
            IecStringEx.Copy("abcdefgh", ref *small);
            Assert.Equal("abcde", small->ToString());

            var longer = new IecString80("xyz123");
            // Six characters do not fit into five, and this overload is expected to leave the
            // destination unchanged, unlike the truncating string overload above.
            IecStringEx.Copy(ref longer.s, ref *small);
            Assert.Equal("abcde", small->ToString());

            var shorter = new IecString80("xyz");
            // Three characters fit, so the copy replaces the content and sets currentLength to 3.
            IecStringEx.Copy(ref shorter.s, ref *small);
            Assert.Equal("xyz", small->ToString());
            Assert.Equal(3, small->currentLength);
        }

        [Fact]
        public void FormatFillsTheFieldsOfTheFormat()
        {
            var s = new IecString80("");
            // d5 pads 42 to five digits, giving "T=00042!".
            Assert.True(s.s.Format("T={0:d5}!", 42));
            Assert.Equal("T=00042!", s.ToString());
            Assert.True(s.s.Format("{0}", -7));
            Assert.Equal("-7", s.ToString());
            // One argument may be used twice; x and X give 255 as lower- and upper-case hex.
            Assert.True(s.s.Format("{0:x}/{0:X}", 255u));
            Assert.Equal("ff/FF", s.ToString());
            // f gives two decimals, so 3.14159 becomes 3.14; e below gives six decimals and a
            // signed three-digit exponent.
            Assert.True(s.s.Format("{0:f}", 3.14159));
            Assert.Equal("3.14", s.ToString());
            Assert.True(s.s.Format("{0:e}", 1234.5f));
            Assert.Equal("1.234500e+03", s.ToString());
            // Index 1 with only one argument makes Format return false.
            Assert.False(s.s.Format("{1}", 1));
        }

        [Fact]
        public void AppendStopsAtTheMaximumLength()
        {
            // 78 plus 3 characters exceed the capacity of 80, so Append keeps "bc" and drops "d".
            var s = new IecString80(new string('a', 78));
            var tail = new IecString80("bcd");
            s.s.Append(ref tail.s);
            Assert.Equal(80, s.s.currentLength);
            Assert.Equal(new string('a', 78) + "bc", s.ToString());
            // The asserts expect this call to reset currentLength to 0.
            s.s.ToString('D', 5);
            Assert.Equal(0, s.s.currentLength);
        }

        [Fact]
        public void IecStringFunctionsStayWithinTheCurrentLengthAndTheCapacity()
        {
            var source = new IecString(10);
            source.set_Content("ABCDEF");
            // One character removed from six leaves five. A 3-character destination is refused
            // with -3; a 5-character one gets the new length, 5.
            Assert.Equal(-3, IecString.Remove(source, new IecString(3), 0, 1));
            Assert.Equal(5, IecString.Remove(source, new IecString(5), 0, 1));
            // Replacing two characters with "xy" keeps six characters, which a 3-character
            // destination refuses with -4.
            Assert.Equal(-4, IecString.Replace(source, "xy", new IecString(3), 0, 2));

            var rest = new IecString(5);
            rest.set_Content("XAB");
            IecString.Remove("XAB", rest, 2, 1);
            // Once the content is shorter, the search is expected to stop at the current length,
            // so a match needing characters past it gives -1.
            Assert.Equal(-1, IecString.IndexOf(rest, "AB"));
            Assert.Equal(-1, IecString.IndexOf("XA", "AB"));
        }

        [Fact]
        public void CopyOfAnArrayKeepsTheCurrentValues()
        {
            var source = new[] { new IecString(10) };
            source[0].set_Content("AB");
            var destination = new[] { new IecString(10) };

            // Copies one element; the compare expects equal content, not just equal capacity.
            IecString.Copy(source, destination, 1);

            Assert.Equal(0, IecString.Compare(source[0], destination[0]));
        }
    }
}
