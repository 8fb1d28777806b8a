/*
 * Splits a seconds count into whole minutes and leftover seconds, both formatted with two digits;
 * for example, 125.7 gives "02" and "05".
 */
using UnityEngine;

public class MinuteSeconds
{
  public string Minutes { get { return minutes.ToString("00"); } }
  public string Seconds { get { return Mathf.FloorToInt(seconds).ToString("00"); } }

  private int minutes;
  private float seconds;

  public MinuteSeconds() {
    minutes = 0;
    seconds = 0;
  }
  public MinuteSeconds(float counter) {
    minutes = (int)(counter / 60.0f);
    seconds = counter % 60.0f;
  }

  /// <summary>
  /// Overwrites the fields of the given instance instead of allocating a new one, so the container
  /// must be non-null.
  /// </summary>
  public static void convertFromCounterNonAlloc(float counter, ref MinuteSeconds container) {
    container.minutes = (int)(counter / 60.0f);
    container.seconds = counter % 60.0f;
  }
}
