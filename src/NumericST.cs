/*
 * Validates and converts text into Int32, Int64 or Double values using the current culture. The
 * is* methods wrap TryParse and report only success or failure. The return* methods first map the
 * special inputs "-" and "/", then validate and parse, and fall back to 0 or null instead of
 * throwing on bad text. The variants differ only in what they give back for empty, "-" or
 * unparsable input, so a caller picks one by how it wants those cases shown.
 */
using System;
using System.Globalization;


public static class NumericST
{

    /// <summary>
    /// Null or empty counts as acceptable, but whitespace-only text such as "  " is not empty and
    /// reaches TryParse, which rejects it, so the result is false.
    /// </summary>
    public static bool isNumericAcceptSpace(string val, NumberStyles NumberStyle)
    {

        if (String.IsNullOrEmpty(val)) return true;
        Int32 result;
        return Int32.TryParse(val, NumberStyle, CultureInfo.CurrentCulture, out result);
    }

    public static bool isNumeric(string val, NumberStyles NumberStyle)
    {
        Int32 result;
        return Int32.TryParse(val, NumberStyle, CultureInfo.CurrentCulture, out result);
    }

    public static bool isDouble(string val, NumberStyles NumberStyle)
    {
        Double result;
        return Double.TryParse(val, NumberStyle, CultureInfo.CurrentCulture, out result);
    }

    /// <summary>
    /// NumberStyles.Float allows surrounding whitespace, a leading sign, a decimal point and an
    /// exponent but no group separators, so "1e3" passes while "1,000" fails.
    /// </summary>
    public static bool isDoubleAuto(string val)
    {
        Double result;
        return Double.TryParse(val, NumberStyles.Float, CultureInfo.CurrentCulture, out result);
    }

    public static bool isDoubleAcceptSpace(string val, NumberStyles NumberStyle)
    {

        if (String.IsNullOrEmpty(val)) return true;
        Double result;
        return Double.TryParse(val, NumberStyle, CultureInfo.CurrentCulture, out result);
    }

    /// <summary>
    /// Null, empty and "-" give 0, "/" gives 1, and any text Int32 cannot parse gives 0. Where the
    /// culture's group separator is a comma, " 1,234 " gives 1234, while "3000000000" overflows
    /// Int32, fails validation and gives 0.
    /// </summary>
    public static Int32 returnIntegerNumeric(string integer)
    {
        Int32 result = 0;

        if (string.IsNullOrEmpty(integer))
            return result;
        else
        {

            if (!integer.Equals("-"))
            {

                if (integer.Equals("/")) integer = "1";

                var valid = NumericST.isNumeric(integer, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowThousands);

                if (valid) result = Int32.Parse(integer, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowThousands);
            }
            return result;
        }
    }
    /// <summary>
    /// Same steps as returnIntegerNumeric, but empty, "-" and unparsable input all give null, so
    /// only "/" and real numbers produce a value.
    /// </summary>
    public static Int32? returnIntegerNumericNull(string integer)
    {
        Int32? result = null;

        if (string.IsNullOrEmpty(integer))
            return result;
        else
        {

            if (!integer.Equals("-"))
            {

                if (integer.Equals("/")) integer = "1";

                var valid = NumericST.isNumeric(integer, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowThousands);

                if (valid) result = Int32.Parse(integer, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowThousands);
            }
            return result;
        }
    }

    /// <summary>
    /// Int64 version of returnIntegerNumeric with the same styles and special cases; here
    /// "3000000000" parses to 3000000000 instead of falling back to 0.
    /// </summary>
    public static Int64 returnBigIntegerNumeric(string integer)
    {
        Int64 result = 0;

        if (string.IsNullOrEmpty(integer))
            return result;
        else
        {

            if (!integer.Equals("-"))
            {

                if (integer.Equals("/")) integer = "1";

                Int64 parsed;
                var valid = Int64.TryParse(integer, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out parsed);

                if (valid) result = Int64.Parse(integer, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowThousands);
            }
            return result;
        }
    }

    /// <summary>
    /// Empty, "-" and unparsable text all give 0.0; "/" gives 1.0.
    /// </summary>
    public static Double returnDoubleNumeric(string doubl)
    {
        Double result = 0;

        if (string.IsNullOrEmpty(doubl))
            return result;
        else
        {

            if (!doubl.Equals("-"))
            {

                if (doubl.Equals("/")) doubl = "1";

                var valid = NumericST.isDouble(doubl, NumberStyles.Float);

                if (valid) result = Double.Parse(doubl, NumberStyles.Float);
            }
            return result;
        }
    }
    /// <summary>
    /// Returns a boxed Double, or null only for empty input; "-" and unparsable text still give a
    /// boxed 0.0.
    /// </summary>
    public static Object returnDoubleNumericNull(string doubl)
    {
        Double result = 0;

        if (string.IsNullOrEmpty(doubl))
            return null;
        else
        {

            if (!doubl.Equals("-"))
            {

                if (doubl.Equals("/")) doubl = "1";

                var valid = NumericST.isDouble(doubl, NumberStyles.Float);

                if (valid) result = Double.Parse(doubl, NumberStyles.Float);
            }
            return result;
        }
    }

    /// <summary>
    /// Same results as returnDoubleNumericNull but typed as Double?: null for empty input, 0 for
    /// "-" or bad text.
    /// </summary>
    public static Double? returnDoubleNumericNullNew(string doubl)
    {
        Double result = 0;

        if (string.IsNullOrEmpty(doubl))
            return null;
        else
        {

            if (!doubl.Equals("-"))
            {

                if (doubl.Equals("/")) doubl = "1";

                var valid = NumericST.isDouble(doubl, NumberStyles.Float);

                if (valid) result = Double.Parse(doubl, NumberStyles.Float);
            }
            return result;
        }
    }

    /// <summary>
    /// Unlike returnDoubleNumericNullNew, the result starts as null, so empty, "-" and unparsable
    /// text all give null.
    /// </summary>
    public static Double? returnDoubleNumericNullNew2(string doubl)
    {
        Double? result = null;

        if (string.IsNullOrEmpty(doubl))
            return null ;
        else
        {

            if (!doubl.Equals("-"))
            {

                if (doubl.Equals("/")) doubl = "1";

                var valid = NumericST.isDouble(doubl, NumberStyles.Float);

                if (valid) result = Double.Parse(doubl, NumberStyles.Float);
            }
            return result;
        }
    }

    /// <summary>
    /// Gives the parsed number reformatted by Double.ToString in the current culture, or an empty
    /// string for "-" and for text that does not parse; for example "  2.50 " in a culture using a
    /// period gives "2.5".
    /// </summary>
    public static String repairDoubleNumeric(string doubl)
    {
        String result = String.Empty;

        if (doubl.Equals("-"))
        {
            result = String.Empty;
        }
        else
        {

            if (doubl.Equals("/")) doubl = "1";

            var valid = NumericST.isDouble(doubl, NumberStyles.Float);

            if (valid) result = Double.Parse(doubl, NumberStyles.Float).ToString();
        }
        return result;


    }

}
