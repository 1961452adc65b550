/*
 * Puts United States conventions on the English culture data: a dollar currency symbol,
 * month-first dates and 12-hour times marked with tt.
 */
namespace System.Globalization
{
    internal class CultureData_en_US : CultureData_en
    {
        internal CultureData_en_US(CultureInfo cultureInfo, CultureInfoData cultureInfoData) :
            base(cultureInfo, cultureInfoData)
        {

            // These assignments run after the base constructors, so they override any value an
            // ancestor set.
            NumberFormat.CurrencySymbol = "$";

            DateTimeFormat.m_strLongTimePattern = "h:mm:ss tt";
            DateTimeFormat.m_strShortTimePattern = "h:mm tt";
            DateTimeFormat.m_strShortDatePattern = "M/d/yyyy";
            DateTimeFormat.m_strLongDatePattern = "dddd, MMMM dd, yyyy";
            // Each full and general pattern joins a date pattern with the long or short time
            // pattern, so changing a base pattern means updating these to match.
            DateTimeFormat.m_strFullDateTimePattern_l = "dddd, MMMM dd, yyyy h:mm:ss tt";
            DateTimeFormat.m_strFullDateTimePattern_s = "dddd, MMMM dd, yyyy h:mm tt";
            DateTimeFormat.m_strGeneralLongTimePattern = "M/d/yyyy h:mm:ss tt";
            DateTimeFormat.m_strGeneralShortTimePattern = "M/d/yyyy h:mm tt";
            DateTimeFormat.m_strMonthDayPattern = "MMMM dd";
            DateTimeFormat.m_strYearMonthPattern = "MMMM, yyyy";

        }
    }

}
