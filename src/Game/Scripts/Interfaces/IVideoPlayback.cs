/*
 * The contract for starting and stopping a video and being told when it finishes.
 */
using System;

public interface IVideoPlayback
{
    void StartPlayback();
    void StopPlayback();
    void SubscribeToOnVideoFinish(Action callback);
    void UnsubscribeFromOnVideoFinish(Action callback);
}
