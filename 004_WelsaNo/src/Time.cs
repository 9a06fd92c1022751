/*
 * Converts between DateTime and Unix seconds, and formats dates as year-month-day text, through
 * one shared instance. The conversions never throw: dates on or before the epoch day, and
 * failures, give 0 in one direction and DateTime.MinValue in the other. The int and long timestamp
 * overloads widen their argument to double and share one conversion.
 */
using System;

namespace WelsaNo
{
    public sealed class Time
    {
        private static Time _time;
        /// <summary>
        /// The epoch carries no DateTimeKind, so subtraction and AddSeconds treat values as plain
        /// clock readings; only the parameterless overload passes in UTC.
        /// </summary>
        private readonly DateTime UNIX_START_DATE = new DateTime( 1970, 1, 1, 0, 0, 0);

        private Time()
        {
        }

        public static Time Get()
        {
            if( _time == null )
                _time = new Time();
            return _time;
        }

        public int ConvertDateTimeToUnixTimeStamp()
		{
            return ConvertDateTimeToUnixTimeStamp( DateTime.UtcNow );
		}
		
		public int ConvertDateTimeToUnixTimeStamp( DateTime dateStamp )
		{
            try
            {
                // ensure the date is not before 01/01/1970.
                if( dateStamp.Date > UNIX_START_DATE.Date )
                {
                    TimeSpan timeSpan = dateStamp - UNIX_START_DATE;
                    // The cast drops fractional seconds: a span of one day and 0.9 seconds becomes
                    // 86400.
                    return ( int ) timeSpan.TotalSeconds;
                }
                else
                    return 0;
            }
            catch
            {
                return 0;
            }
        }

        public DateTime ConvertUnixTimeStampToDateTime( int unixTimeStamp )
        {
		    try
		    {
                return ConvertUnixTimeStampToDateTime( ( double ) unixTimeStamp);
		    }
		    catch
		    {
			    return DateTime.MinValue;
		    }
	    }
	
	    public DateTime ConvertUnixTimeStampToDateTime( long unixTimeStamp )
	    {
		    try
		    {
			    return ConvertUnixTimeStampToDateTime( ( double ) unixTimeStamp);
		    }
		    catch
		    {
			    return DateTime.MinValue;
		    }
	    }

        public DateTime ConvertUnixTimeStampToDateTime( double unixTimeStamp )
	    {
            try
            {
                // check date is not zero, so < 01/01/1970.  This also covers errors from the C# calls!
                if( unixTimeStamp > 0 )
                {
                    // Seconds are added to midnight of the epoch, so 86400 gives midnight of the
                    // next day. A result beyond DateTime.MaxValue throws, and the catch returns
                    // MinValue.
                    return UNIX_START_DATE.AddSeconds( unixTimeStamp );
                }
                else
                    return DateTime.MinValue;
            }
            catch
            {
                return DateTime.MinValue;
            }
        }

        /// <summary>
        /// The parts are not zero-padded: day 7 of month 3 gives year-3-7, not year-03-07.
        /// </summary>
        public string SqlDate( DateTime date )
        {
            string day = date.Day.ToString();
            string month = date.Month.ToString();
            string year = date.Year.ToString();

            return year + "-" + month + "-" + day;
        }

        public string SqlDateTimeShort()
        {
            return SqlDateTimeShort( System.DateTime.Now );
        }

        /// <summary>
        /// The short form is the date alone, with no time part.
        /// </summary>
        public string SqlDateTimeShort( DateTime dateTime )
        {
            return SqlDate( dateTime );
        }

        public string SqlDateTimeLong()
        {
            return SqlDateTimeLong( System.DateTime.Now );
        }
        
        public string SqlDateTimeLong( DateTime dateTime )
        {
            string date = SqlDate( dateTime );
            // Formats the time in 24-hour form with the invariant culture, keeping hours and
            // minutes and dropping seconds, so 14:05:59 gives "14:05".
            string time = dateTime.ToString( "HH:mm", System.Globalization.CultureInfo.InvariantCulture );

            return date + " " + time;
        }
    }
}
