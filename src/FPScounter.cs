/*
 * Shows frames per second in a UI Text, refreshing the label every tenth frame.
 */
using UnityEngine;
using UnityEngine.UI;

    public class FPScounter : MonoBehaviour
    {
        private float deltaTime = 0.0f;
        public GameObject fpsPlaceholder;

        string text;
        Text fpsText;

        float fps = 0.0f;

        bool AVERAGING_MODE = false;
        long summaryCount = 0;
        double summaryFPS = 0.0f;



        void Update()
        {
            // Moves the smoothed frame time 10% toward the latest unscaled one, so 0.020 and a
            // 0.030 frame give 0.021, about 47.6 fps.
            deltaTime += (Time.unscaledDeltaTime - deltaTime) * 0.1f;

            fps = 1.0f / deltaTime;
            summaryCount++;

            // With AVERAGING_MODE on, the label shows the mean over all frames so far instead of
            // the smoothed value.
            if (AVERAGING_MODE && deltaTime != 0)
                summaryFPS += fps;

            if (summaryCount % 10 == 0)
            {
                if (AVERAGING_MODE)
                {
                    text = string.Format("{0:0.0} fps", summaryFPS / summaryCount);
                }
                else
                    text = string.Format("{0:0.0} fps", fps);

                fpsText.text = text;
            }

            
        }

        void Start()
        {
            fpsText = fpsPlaceholder.GetComponent<Text>();
        }
    }
