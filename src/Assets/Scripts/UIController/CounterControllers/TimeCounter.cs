/*
 * Reads seconds from an ITimeSource, converts them into a reused MinuteSeconds and writes the
 * two-digit parts into two Text labels, which SetActive shows or hides together.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class TimeCounter
{
  public interface ITimeSource {
    float GetTimeCounter();
  }

  private Text minutes;
  private Text seconds;

  private MinuteSeconds counter;
  private ITimeSource timeSource;

  public TimeCounter(ITimeSource timeSource, Text minutes, Text seconds, MinuteSeconds counter) {
    this.timeSource = timeSource;
    this.minutes = minutes;
    this.seconds = seconds;
    this.counter = counter;
  }

  public void UpdateCounterValues() {
    // The conversion only writes fields, so counter stays the same instance that was handed to the
    // constructor.
    MinuteSeconds.convertFromCounterNonAlloc(timeSource.GetTimeCounter(), ref counter);

    minutes.text = counter.Minutes;
    seconds.text = counter.Seconds;
  }
  public void SetActive(bool desiredState) {
    minutes.gameObject.SetActive(desiredState);
    seconds.gameObject.SetActive(desiredState);
  }
}
