/*
 * Keeps a game clock anchored to a server time string: Init stores that time and the device time
 * at that moment, and NowDate adds the device time elapsed since then to the server value. The
 * result is recomputed at most once per frame, because an every-frame subscription clears the
 * isSet flag. The other helpers compare, convert and format times against this clock, using Unix
 * seconds as ints and localized unit strings.
 */
using UnityEngine;
using System;
using System.Globalization;
using UniRx;

public class XDate
{
    //얘네 두개 쓰세요
    public static DateTime NowDate
    { get { if(isSet == false) { SetNowTime(); } return _NowDate; } }  

    public static int NowUnixTime
    { get { if( isSet == false) { SetNowTime();  } return _NowDateUnixTime; } }   

    //요거는 안 쓰시는 게 좋습니다...
    public static int NowDay
    { get { return NowDate.Day; } } 

    public static int NowWeek
    { get { return (int)NowDate.DayOfWeek; } }

    public static long NowSecond
    { get { return NowDate.Second; } }

    /// <summary>
    /// Device time captured when Init ran; the elapsed offset is measured from it.
    /// </summary>
    static DateTime _StartDate;
    static DateTime _SetDateTime;
    static DateTime _NowDate;
    static int _NowDateUnixTime = 0;

    public XDate()
    {
        _NowDate = DateTime.Now;
        _NowDateUnixTime = GetUnixTime(NowDate);
    }

    /// <summary>
    /// Stays true until the Init subscription clears it, so every read within one frame returns the
    /// same value. Before Init nothing clears it, and the first value read stays fixed.
    /// </summary>
    static bool isSet = false;
    /// <summary>
    /// Before Init both anchors are default(DateTime), so the result is MinValue plus (device now
    /// minus MinValue), which is just the device time.
    /// </summary>
    static void SetNowTime()
    {
        isSet = true;
        //유니티로 뛰어놔서 흘러가는 뉴 데이트.
        var runTimeSpan = DateTime.Now - _StartDate;
        _NowDate = _SetDateTime.Add(runTimeSpan);
        _NowDateUnixTime = GetUnixTime(_NowDate);
    }

    public static string DATE_BASE_FORMAT = "yyyy-MM-dd HH:mm:ss";
    static DateTime UNIX_EPOCH = new DateTime(1970, 1, 1, 0, 0, 0, 0); //그리니치기준

    /// <summary>
    /// Throws nothing on bad input: an unparsable string makes GetDate return default(DateTime),
    /// and the clock then counts from year 1.
    /// </summary>
    public static void Init(string NowDate)
    {
        //서버가 준 현재시간의 DateTime타입.(이하 보정값)
        _SetDateTime = GetDate(NowDate);
        //초기화 타이밍에 흘러가는 시간의 DateTime타입.(이하 흘러가는 값)
        _StartDate = DateTime.Now;

        //계산값 돌입
        SetNowTime();

        //매 프레임마다 다시 계산하도록 초기화
        UniRx.Observable.EveryUpdate()
            .Subscribe( _ => 
                {
                    isSet = false;
                });
    }
   
    /// <summary>
    /// Null or empty input yields false, not a parse of the default date.
    /// </summary>
    public static bool IsFuture(string dateTime)
    {
        if( CustomString.IsNullOrEmpty (dateTime ) == true )
            return false;
        return IsFuture(GetDate(dateTime));
    }

    /// <summary>
    /// A time equal to now is neither future nor past.
    /// </summary>
    public static bool IsFuture(DateTime datetime)
    {
         return (NowDate - datetime).TotalSeconds < 0 ;
    }

    public static bool IsPast(string dateTime)
    {
        if( CustomString.IsNullOrEmpty (dateTime ) == true )
            return false;
        return IsPast(GetDate(dateTime));
    }
    public static bool IsPast(DateTime datetime)
    {
        return (NowDate - datetime).TotalSeconds > 0;
    }

    // string로 된 날짜정보를 DateTime으로 변환
    public static DateTime GetDate(string targetTime)
    {
        if (CustomString.IsNullOrEmpty(targetTime) == true)
            return default(DateTime);

        DateTime outdate;
        if( DateTime.TryParseExact(targetTime, DATE_BASE_FORMAT, null, DateTimeStyles.None, out outdate) == true )
            return outdate; 
        else if (DateTime.TryParse(targetTime, out outdate) == true)
            return outdate;
        else
            return default(DateTime);
        
     }

    /// <summary>
    /// Counts from 1970-01-01 09:00 rather than midnight, so an input of 0 gives 09:00 on that day.
    /// </summary>
    public static DateTime GetDate(int targetTime)
    {
        return new DateTime(1970, 1, 1, 9, 0, 0, 0).AddSeconds(targetTime);
    }

   public static int GetUnixTime(string targetTime)
   {
        if (CustomString.IsNullOrEmpty(targetTime) == true)
            return 0;

        // UNIX기준 1970년 1월 1일 00시 00분 00초 부터 경과된 초 (TimeSpan)

        //string -> DateTime으로 변환
        DateTime targetDate = GetDate(targetTime);
        return GetUnixTime(targetDate);
    }

    /// <summary>
    /// ToUniversalTime treats Local and Unspecified kinds as local time before subtracting the
    /// epoch. Results above Int32.MaxValue are clamped to it, and fractional seconds are truncated
    /// by the cast.
    /// </summary>
    public static int GetUnixTime(DateTime targetTime)
    {
        targetTime = targetTime.ToUniversalTime();
        TimeSpan unixTime = targetTime - UNIX_EPOCH;

        double totalSecond = unixTime.TotalSeconds;

        if (totalSecond > Int32.MaxValue)
        {
            return Int32.MaxValue;
        }

        return (int)totalSecond;
    }

    /// <summary>
    /// Same conversion as GetUnixTime, but it returns the full double in milliseconds with no
    /// clamping.
    /// </summary>
    public static double GetUnixTimeMilli(DateTime targetTime)
    {
        targetTime = targetTime.ToUniversalTime(); //가지고 있는 시간을 당장의 세계 표준시 시간으로 치환한다.

        TimeSpan unixTime = targetTime - UNIX_EPOCH;

        return unixTime.TotalMilliseconds;
    }

    public static int GetRemainedTime(string targetDateStr)
    {
        return GetRemainedTime(GetUnixTime(targetDateStr));
    }

    /// <summary>
    /// A positive result is seconds still to go and a negative one is seconds already passed. An
    /// empty string reaches here as 0, which gives a large negative value.
    /// </summary>
    public static int GetRemainedTime(int targetDate)
    {
        var date_e = targetDate;
        var date_s = GetUnixTime(NowDate);
        return date_e - date_s;
    }

    public static string ConvertTime2Text(int sec)
    {
        //1440분 초과시 : xx일
        //60분 초과시 : xx시간
        //60분 이하시 : xx분

        int timeCount = 1;

        string timeStr = Localization.Get("TIME_SECOND", true );



        // Each threshold is exclusive. With sec = 7200 the hour branch runs and 7200 / 3600 gives
        // "2" plus the hour text. Exactly 3600 falls to minutes, giving 60 minutes, and the count
        // is truncated.
        if (sec > (60 * 60 * 24))
        {
            timeCount = (60 * 60 * 24);
            timeStr = Localization.Get("TIME_DAY", true);
        }
        else if (sec > (60 * 60))
        {
            timeCount = (60 * 60);
            timeStr = Localization.Get("TIME_HOUR", true);
        }
        else if (sec > 60)
        {
            timeCount = 60;
            timeStr = Localization.Get("TIME_MINUTE", true);
        }


        int timeLimit = (sec / timeCount);
        return CustomString.Formats("{0}{1}", timeLimit, timeStr);
    }

    public static string ConvertTime2TimeText2(int sec )
    {
        if (sec < 0)
            return "00:00:00";

        // With sec = 3725: hour = 1, min = (3725 - 3600) / 60 = 2, and sec = 5, giving "01:02:05".
        // Hours are not wrapped at 24.
        int hour = (sec / 60) / 60;
        int min = ((sec - (hour * 60 * 60)) / 60);
        sec = (sec - (hour * 60 * 60)) - (min * 60);
        return string.Format("{0:D2}:{1:D2}:{2:D2}", hour, min, sec);
    }
    
    public static string ConvertTimeToHourMinute(int sec)
    {
        // Same split as ConvertTime2TimeText2 but without the negative guard, and the seconds are
        // dropped from the output.
        int hour = (sec / 60) / 60;
        int min = ((sec - (hour * 60 * 60)) / 60);
        sec = (sec - (hour * 60 * 60)) - (min * 60);
        return string.Format("{0:D2}:{1:D2}", hour, min);
    }

    public static string GetTimeLeftText(int end_time)
    {
        //남은 시간 계산
        int time = end_time - NowUnixTime;

        // The division is integer before Mathf.Floor, so 90000 seconds gives "1" plus the day
        // text. A past end time reaches the last branch and shows a negative second count.
        if (time > 86400) //하루 이상 남았다
            return string.Format("{0}", Mathf.Floor(time / 86400)) + Localization.Get("TIME_DAY", true); 
        else if (time > 3600) //한시간 이상 남았다.
            return string.Format("{0}", Mathf.Floor(time / 3600)) + Localization.Get("TIME_HOUR", true);
        else if (time > 60) //1분 이상 남았다.
            return string.Format("{0}", Mathf.Floor(time / 60)) + Localization.Get("TIME_MINUTE", true);
        else //초 단위
            return string.Format("{0}" , time) + Localization.Get("TIME_SECOND", true); 
    }

    public static string GetTimeLeftTextHour( int end_time ) {
        int time = end_time - NowUnixTime;

        // Any remainder of 3600 seconds or less, including a passed end time, returns the single
        // one-hour text.
        if (time > 86400) //하루 이상 남았다
            return string.Format("{0}", Mathf.Floor(time / 86400)) + Localization.Get("TIME_DAY", true);
        else if (time > 3600) //한시간 이상 남았다.
            return string.Format("{0}", Mathf.Floor(time / 3600)) + Localization.Get("TIME_HOUR", true);
        else 
            return Localization.Get("TIME_ONE_HOUR", true);
    }
    public static string GetTimeLeftText(DateTime endTime)
    {
        //남은 시간 계산
        TimeSpan time = endTime - NowDate;

        // Uses the TimeSpan components, so 1 day 5 hours shows only "1" day. A past end time, or
        // one less than a second away, returns an empty string.
        if (time.Days > 0) //남은시간이 0보다 크면  
            return CustomString.Formats( "{0}",time.Days) + Localization.Get("TIME_DAY", true);
        else if (time.Hours > 0) 
            return CustomString.Formats("{0}", time.Hours) + Localization.Get("TIME_HOUR", true);
        else if (time.Minutes > 0) 
            return CustomString.Formats("{0}", time.Minutes) + Localization.Get("TIME_MINUTE", true);
        else if (time.Seconds > 0) 
            return CustomString.Formats("{0}", time.Seconds) + Localization.Get("TIME_SECOND", true);

        return string.Empty;
    }

    //시간계산
    public static bool IsOpen(int startUnixTime, int endUnixTime)
    {
        return IsOpen(startUnixTime, endUnixTime, NowUnixTime);
    }

    /// <summary>
    /// Both bounds are inclusive: now equal to start or to end counts as open.
    /// </summary>
    public static bool IsOpen(int startUnixTime, int endUnixTime , int nowUnixTime )
    {
        if (nowUnixTime < startUnixTime)
            return false;

        if (nowUnixTime > endUnixTime)
            return false;

        return true;
    }



    public static bool IsOpen(string startDate, string endDate)
    {
        return IsOpen(GetDate(startDate), GetDate(endDate));
    }

    public static bool IsOpen(DateTime startDate, DateTime endDate)
    {
        var nowTime = NowDate;

        if (nowTime < startDate)
            return false;

        if (nowTime > endDate)
            return false;

        return true;
    }

    //베이스시간에 해당요일의 날짜를 가져온다.

    public static DateTime CalcBeginingWeekDate(DateTime now, DayOfWeek week = DayOfWeek.Sunday)
    {
        // With now on Wednesday (3) and Sunday (0) as the target, addedDate = -3, which steps back
        // to the previous Sunday at 00:00. On the target day itself it stays at 0 and gives
        // today's midnight.
        int addedDate = (int)week - (int)now.DayOfWeek;
        if (addedDate > 0) { addedDate -= 7; }
        

        now = now.Date ; //오늘 00:00
        now = now.AddDays(addedDate); //이전 가장 가까운 기준일
        return now;
    }

    public static DateTime CalcNextBeginingWeekDate(DateTime now, DayOfWeek week = DayOfWeek.Sunday)
    {
        // With now on Wednesday and Sunday as the target, -3 + 7 = 4 gives the coming Sunday. On
        // the target day it gives today at 00:00, not a week later.
        int addedDate = (int)week - (int)now.DayOfWeek;
        if (addedDate < 0) { addedDate += 7; }

        now = now.Date;
        now = now.AddDays(addedDate);

        return now;
    }

    public static string GetTimeAgoString(DateTime loginTime)
    {
        string returnText = string.Empty;
        
         var nowDateTime = NowDate;
         var ago = nowDateTime - loginTime;
        
         if (ago.Days < 1)
         {
             // The moments text appears only when the login time is now or later. Any positive gap
             // under a day uses ago.Hours, so 30 minutes formats as 0 hours.
             if (ago.TotalHours <= 0) returnText = Localization.Get("TIME_MOMENTS_AGO", true);
             else returnText = CustomString.Formats (Localization.Get("TIME_PREV_HOUR", true), ago.Hours);
         }
         else
         {
             int ago_day = ago.Days;
             // Day counts of 30 or more are all reported as 30.
             if( ago_day >= 30 ) { ago_day = 30; }
             returnText = CustomString.Formats (Localization.Get("TIME_PREV_DAY", true), ago_day );
         }
        
       return returnText;
    }

    public static string GetTimeAgoString(string _date)
    {
        DateTime loginTime = GetDate(_date);
        return GetTimeAgoString(loginTime);
    }
    
    //현재 날짜와 일 또는 월이 다르면 {true} 반환
    public static bool IsChangeDay(DateTime date)
    {
        DateTime Today = NowDate;
        // Only day and month are compared, so the same day of the month in a different year
        // returns false.
        return Today.Day != date.Day || Today.Month != date.Month;
    }

}
