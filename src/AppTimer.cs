/*
 * Runs a scaled game clock alongside a separate GUI time scale. gameDTime and guiDTime multiply
 * Unity's frame delta by their own factors, and gameTime advances by gameDTime each frame, so a
 * gameTimeScale of 0 freezes gameTime and anything timed with gameDTime while GUI time keeps
 * running.
 */
using UnityEngine;
using System;

namespace TimeManagerEngine
{
    public class AppTimer : wqGlobalSingletonBehaviour<AppTimer>
    {
        private float _guiTimeScale;
        private float _gameTimeScale;

        public float gameTime;

        public event Action<float/*gameTimeScale*/> event_GameTimeScaleChanged;
        

        public override void DoAwake()
        {
            base.DoAwake();
            _gameTimeScale = 1;
            _guiTimeScale = 1;
            gameTime = Time.time;
        }

        public float gameDTime
        {
            get { return Time.deltaTime * _gameTimeScale; }
        }

        public float guiDTime
        {
            get { return Time.deltaTime * _guiTimeScale; }
        }

        public float guiTimeScale
        {
            get { return _guiTimeScale; }
            set { _guiTimeScale = value; }
        }

        public float gameTimeScale 
        {
            get { return _gameTimeScale; }
            set
            {
                // Listeners fire only on a real change; because Approximately ignores tiny float
                // differences, setting 1 when the scale is already 1 raises no event.
                if(!Mathf.Approximately(_gameTimeScale, value))
                {
                    _gameTimeScale = value;
                    if (event_GameTimeScaleChanged != null)
                        event_GameTimeScaleChanged(value);
                }
            }
        }


        private void Update()
        {
            gameTime += gameDTime;
        }
    }
}
