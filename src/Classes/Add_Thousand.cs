using System;
using System.Globalization;

public class Add_Thousand
{
    // Thousands separators on the whole part; the decimals stay as the text has them.
    public static string add_thousand(string amount)
    {
        if (amount == null || amount.Trim() == "")
        {
            return "";
        }
        string[] parts = amount.Trim().Split('.');
        decimal whole;
        if (!decimal.TryParse(parts[0], NumberStyles.AllowLeadingSign | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out whole))
        {
            return amount;
        }
        string result = whole.ToString("#,0", CultureInfo.InvariantCulture);
        return parts.Length > 1 ? result + "." + parts[1] : result;
    }
}
