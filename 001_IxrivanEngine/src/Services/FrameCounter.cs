/*
 * Estimates frames per second from the time each frame took. Update turns each delta into a rate
 * and queues it, keeping at most 256; AverageFPS copies the newest rate until the queue overflows,
 * then eases toward it. Once more than 0.2 s of deltas has built up, the queue's mean becomes the
 * average, the gap to the latest rate goes to the file logger, and the queue and timer start
 * again.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Ixrivan.Engine.Services
{
    public class FrameCounter
    {
        private float _averageFPS;

        private const int MAXIMUM_SAMPLES = 256;
        private const float UPDATE_INTERVAL_SEC = 0.2f;

        private Queue<float> _sampleBuffer;
        private float _updateTimer;

        public FrameCounter()
        {
            _sampleBuffer = new Queue<float>();
        }

        public float AverageFPS { get { return _averageFPS; } }

        public void Update(float deltaTime)
        {
            // A zero delta gives float infinity rather than an exception, and that value then
            // enters the queue and the mean.
            var fps = 1.0f / deltaTime;

            _sampleBuffer.Enqueue(fps);

            if (_sampleBuffer.Count > MAXIMUM_SAMPLES)
            {
                _sampleBuffer.Dequeue();
                // Moves a fifth of the way to the new rate: from an average of 50 with a new rate
                // of 60, Lerp gives 52.
                _averageFPS = MathHelper.Lerp(_averageFPS, fps, 0.2f);
            }
            else
            {
                _averageFPS = fps;
            }

            _updateTimer += deltaTime;
            if (_updateTimer > UPDATE_INTERVAL_SEC)
            {
                _averageFPS = 0;
                foreach (var sample in _sampleBuffer)
                {
                    _averageFPS += sample;
                }
                _averageFPS /= _sampleBuffer.Count;
                LoggingService.File.Log($"FPS diff from average: {fps - _averageFPS}");

                _sampleBuffer.Clear();
                _updateTimer = 0;
            }
        }
    }
}
