/*
 * Helpers for dates and times: localized hour and minute text built from resource strings, parsing
 * of fixed-position day-month-year strings, 24-hour times, month names and calendar quarters. The
 * quarter methods build on GetQuarter and AddQuarters and count quarters from the first of January
 * of the given year.
 */
using CalreTix.Core.Resources;
using System;

namespace CalreTix.Core.Helpers
{
    public static class DateTimeHelper
    {
        /// <summary>
        /// Picks singular or plural, short or long unit words from AppResources by testing hours
        /// first and then minutes. An hour count on its own uses the long word, while hours with
        /// minutes use short words.
        /// </summary>
        public static string GetHoursMinutesString(int hours, int minutes)
        {
            // Zero time still prints "0" with the plural long hours word.
            if (hours == 0 && minutes == 0)
            {
                return $"{hours} {AppResources.HoursLongText}";
            }
            else if (hours == 0 && minutes == 1)
            {
                return $"{minutes} {AppResources.MinShortText}";
            }
            else if (hours == 0 && minutes > 1)
            {
                return $"{minutes} {AppResources.MinsShortText}";
            }
            else if (hours == 1 && minutes == 0)
            {
                return $"{hours} {AppResources.HourLongText}";
            }
            else if (hours == 1 && minutes == 1)
            {
                return $"{hours} {AppResources.HourShortText} {minutes} {AppResources.MinShortText}";
            }
            else if (hours == 1 && minutes > 1)
            {
                return $"{hours} {AppResources.HourShortText} {minutes} {AppResources.MinsShortText}";
            }
            else if (hours > 1 && minutes == 0)
            {
                return $"{hours} {AppResources.HoursLongText}";
            }
            else if (hours > 1 && minutes == 1)
            {
                return $"{hours} {AppResources.HoursShortText} {minutes} {AppResources.MinShortText}";
            }
            else if (hours > 1 && minutes > 1)
            {
                return $"{hours} {AppResources.HoursShortText} {minutes} {AppResources.MinsShortText}";
            }
            else
            {
                // Reached only when either argument is negative.
                return string.Empty;
            }
        }

        public static string GetHoursMinutesSavedString(int hours, int minutes)
        {
            return GetHoursMinutesString(hours, minutes) + " " + AppResources.Saved;
        }

        /// <summary>
        /// Reads fixed positions: characters 0–1 are the day, 3–4 the month and 6–9 the year.
        /// Positions 2 and 5 are skipped, so any separator works there. Shorter strings, non-digits
        /// or an invalid calendar day throw.
        /// </summary>
        public static DateTime ConvertStringToDateTime(string dateString) 
        {
            int year = int.Parse(dateString.Substring(6, 4));
            int month = int.Parse(dateString.Substring(3, 2));
            int day = int.Parse(dateString.Substring(0, 2));

            return new DateTime(year, month, day);
        }

        /// <summary>
        /// Hours must be 0–23 and minutes 0–59, or the DateTime constructor throws. For 9 and 5 the
        /// result is "09:05".
        /// </summary>
        public static string GetTwentyFourHoursMinutes(int hours, int minutes)
        {
            DateTime date = new DateTime(1, 1, 1, hours, minutes, 0);
            return date.ToString("HH:mm");
        }

        /// <summary>
        /// The month must be 1–12, and the name comes from the current culture.
        /// </summary>
        public static string GetMonthNameFromNumber(int month)
        {
            DateTime date = new DateTime(DateTime.Now.Year, month, 1);
            return date.ToString("MMMM");
        }

        /// <summary>
        /// Integer division maps months 1–3 to quarter 1, months 4–6 to quarter 2, and so on. Month
        /// 5 gives 4 / 3 + 1 = 2.
        /// </summary>
        public static int GetQuarter(DateTime fromDate)
        {
            return Math.Abs((fromDate.Month - 1) / 3) + 1;
        }

        public static DateTime AddQuarters(DateTime originalDate, int quarters)
        {
            return originalDate.AddMonths(quarters * 3);
        }

        /// <summary>
        /// Moves forward from the first of January by whole quarters. A date in quarter 3 moves 2
        /// quarters and lands on the first of July.
        /// </summary>
        public static DateTime GetFirstDayOfQuarter(DateTime originalDate)
        {
            return AddQuarters(
                    new DateTime(originalDate.Year, 1, 1),
                    GetQuarter(originalDate) - 1);
        }

        /// <summary>
        /// In quarter 1 the offset is -1, so the result is the first of October of the previous
        /// year.
        /// </summary>
        public static DateTime GetFirstDayOfLastQuarter(DateTime originalDate)
        {
            return AddQuarters(
                    new DateTime(originalDate.Year, 1, 1),
                    GetQuarter(originalDate) - 2);
        }

        /// <summary>
        /// Steps back one day from the start of the current quarter, which gives the end of the
        /// previous quarter. In quarter 1 that is the last day of December of the previous year.
        /// </summary>
        public static DateTime GetLastDayOfLastQuarter(DateTime originalDate)
        {
            return AddQuarters(
                new DateTime(originalDate.Year, 1, 1),
                GetQuarter(originalDate) - 1).AddDays(-1);
        }
    }
}
