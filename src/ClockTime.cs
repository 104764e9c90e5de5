/*
 * Drives the clock hands from local system time. A coroutine started on enable sets both hands
 * every 60 seconds and calls the clock's HourDong when the minute is zero. RotateArrows tweens the
 * hands through extra full turns to the same current-time angles.
 */
using System;
using System.Collections;
using UnityEngine;

public class ClockTime : MonoBehaviour
{
    /// <summary>
    /// 12 hours times 30 degrees makes one full turn.
    /// </summary>
    const float m_hoursToDegrees = 30f;

    /// <summary>
    /// 60 minutes times 6 degrees makes one full turn.
    /// </summary>
    const float m_minutesToDegrees = 6f;

    public Transform m_hours;
    public Transform m_minutes;
    public ClockClick m_Clock;

    private void OnEnable ()
    {
        StopCoroutine(UpdateTime());
        StartCoroutine(UpdateTime());
    }

    IEnumerator UpdateTime ()
	{
		while (true)
		{ 
			var timespan = DateTime.Now.TimeOfDay;
            // Negative z angles turn the hands clockwise. At 15:15 the hour hand gets -450
            // degrees, the same as -90, and the minute hand gets -90. The hour hand moves only on
            // whole hours.
            m_hours.localRotation = Quaternion.Euler(0f, 0f, timespan.Hours * -m_hoursToDegrees);
            m_minutes.localRotation = Quaternion.Euler(0f, 0f, timespan.Minutes * -m_minutesToDegrees);
            if (timespan.Minutes == 0)
            {
                m_Clock.HourDong();
            }
            yield return new WaitForSeconds(60);
		}
	}

    public void RotateArrows()
    {
        TimeSpan timespan = DateTime.Now.TimeOfDay;
        Vector3 hoursDegrees = new Vector3(0, 0, timespan.Hours * -m_hoursToDegrees);
        Vector3 minutesDegrees = new Vector3(0, 0, timespan.Minutes * -m_minutesToDegrees);
        // Whole turns leave the final pose unchanged but give the tweens room to spin: +1440
        // degrees for the hour hand and -1080 for the minute hand.
        hoursDegrees.z += 360 * 4;
        minutesDegrees.z -= 360 * 3;

        TweenRotationLinear.Begin(m_hours.gameObject, 1.6f, hoursDegrees);
        TweenRotationLinear.Begin(m_minutes.gameObject, 1.7f, minutesDegrees);
    }
}
