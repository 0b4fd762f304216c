/*
 * Pins down how NumericST reads typed numbers, with the culture set to invariant in the
 * constructor so "," groups thousands and "." marks decimals. The validators are checked for which
 * text passes, including blank and null input, and the converters for their results on good text,
 * on a lone "/", on "-" and letters, and on empty or null text, where the fallback differs from
 * call to call.
 */
using System.Globalization;
using System.Threading;
using Xunit;

public class NumericSTTests
{
    const NumberStyles Integer = NumberStyles.Integer;

    public NumericSTTests()
    {
        // NumericST reads the current culture: "," groups thousands and "." marks decimals here.
        Thread.CurrentThread.CurrentCulture = CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
    }

    [Fact]
    public void ChecksTypedText()
    {
        Assert.True(NumericST.isNumeric("42", Integer));
        Assert.False(NumericST.isNumeric("4.2", Integer));
        Assert.True(NumericST.isNumericAcceptSpace("-7", Integer));
        Assert.True(NumericST.isDouble("4.2", NumberStyles.Float));
        Assert.False(NumericST.isDoubleAuto("4.2x"));
        Assert.True(NumericST.isDoubleAcceptSpace("1e3", NumberStyles.Float));
    }

    [Fact]
    public void BlankTextPassesOnlyTheAcceptSpaceChecks()
    {
        // Blank and null text pass the AcceptSpace checks, but letters still fail them.
        Assert.True(NumericST.isNumericAcceptSpace("", Integer));
        Assert.True(NumericST.isDoubleAcceptSpace(null, NumberStyles.Float));
        Assert.False(NumericST.isNumeric("", Integer));
        Assert.False(NumericST.isDouble("", NumberStyles.Float));
        Assert.False(NumericST.isNumericAcceptSpace("abc", Integer));
    }

    [Fact]
    public void ReadsWholeNumbers()
    {
        // Spaces around the text and thousands separators are accepted; 3000000000 is past Int32's
        // range, so returnIntegerNumeric gives its 0 fallback while returnBigIntegerNumeric reads
        // it.
        Assert.Equal(1000, NumericST.returnIntegerNumeric(" 1,000 "));
        Assert.Equal(-5, NumericST.returnIntegerNumericNull("-5"));
        Assert.Equal(3000000000L, NumericST.returnBigIntegerNumeric("3,000,000,000"));
        Assert.Equal(0, NumericST.returnIntegerNumeric("3000000000"));
    }

    [Fact]
    public void ReadsDecimalNumbers()
    {
        Assert.Equal(2.5, NumericST.returnDoubleNumeric("2.5"));
        Assert.Equal(2.5, NumericST.returnDoubleNumericNull("2.5"));
        Assert.Equal(-0.25, NumericST.returnDoubleNumericNullNew("-0.25"));
        // Exponent notation is read here: "1e3" is 1000.
        Assert.Equal(1000.0, NumericST.returnDoubleNumericNullNew2("1e3"));
        // repairDoubleNumeric returns text, not a number, with the trailing zero of "2.50" gone.
        Assert.Equal("2.5", NumericST.repairDoubleNumeric("2.50"));
        // The decimal family takes no thousands separators.
        Assert.Equal(0, NumericST.returnDoubleNumeric("1,000"));
    }

    [Fact]
    public void SlashReadsAsOne()
    {
        // A lone "/" reads as one in every converter, and as the text "1" for repairDoubleNumeric.
        Assert.Equal(1, NumericST.returnIntegerNumeric("/"));
        Assert.Equal(1, NumericST.returnIntegerNumericNull("/"));
        Assert.Equal(1L, NumericST.returnBigIntegerNumeric("/"));
        Assert.Equal(1.0, NumericST.returnDoubleNumericNullNew2("/"));
        Assert.Equal("1", NumericST.repairDoubleNumeric("/"));
    }

    [Fact]
    public void EmptyDashAndBadTextGiveEachCallsFallback()
    {
        // The dash and "abc" give the same result in each converter: 0 or 0.0 for most calls, null
        // for returnIntegerNumericNull and returnDoubleNumericNullNew2, and an empty string for
        // repairDoubleNumeric.
        foreach (var text in new[] { "-", "abc" })
        {
            Assert.Equal(0, NumericST.returnIntegerNumeric(text));
            Assert.Null(NumericST.returnIntegerNumericNull(text));
            Assert.Equal(0L, NumericST.returnBigIntegerNumeric(text));
            Assert.Equal(0.0, NumericST.returnDoubleNumeric(text));
            Assert.Equal(0.0, NumericST.returnDoubleNumericNull(text));
            Assert.Equal(0.0, NumericST.returnDoubleNumericNullNew(text));
            Assert.Null(NumericST.returnDoubleNumericNullNew2(text));
            Assert.Equal("", NumericST.repairDoubleNumeric(text));
        }
        Assert.Equal(0, NumericST.returnIntegerNumeric(""));
        Assert.Null(NumericST.returnIntegerNumericNull(null));
        // These two give null only for empty text; "-" and "abc" give them 0.0 above.
        Assert.Null(NumericST.returnDoubleNumericNull(""));
        Assert.Null(NumericST.returnDoubleNumericNullNew(""));
        Assert.Null(NumericST.returnDoubleNumericNullNew2(null));
    }
}
