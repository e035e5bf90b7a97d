/*
 * Handles in-game button actions: retrying a level, loading scenes, showing the outro, setting the
 * game state, quitting and sharing a screenshot. Retry uses up a shared retry budget kept in
 * GameSettings. Once that budget is gone and an ad is ready, a rewarded ad refills it before the
 * level restarts. Both share methods delete any old screenshot file and request a new capture.
 * They then start a coroutine that waits until the file exists before handing it to the native
 * share sheet.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using DG.Tweening;
using DoozyUI;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;

namespace SolveTec
{
    public class ButtonController : MonoBehaviour
    {
        public AudioClip outro;

        /// <summary>
        /// Runs after the rewarded ad finishes: it resets the retry budget to the remote value (5
        /// if unset) and restarts the level.
        /// </summary>
        private void AdsCallback()
        {
            GameSettings.Instance.RetryLeft = RemoteSettings.GetInt("RETRY_PER_AD", 5);
            GameManager.Instance.RestartLevel();
        }    
        public void Retry()
        {
            // The ad is shown only when retries are used up and an ad is ready. Otherwise the
            // level restarts anyway and the counter drops by one, so 0 becomes -1 when no ad is
            // ready, and the next retry tries the ad path again.
            if (AdsManager.IsReady() && GameSettings.Instance.RetryLeft <= 0)
            {
                AdsManager.onFinished = AdsCallback;
                AdsManager.ShowRewardedAd();
            }
            else
            {
                GameSettings.Instance.RetryLeft--;
                GameManager.Instance.RestartLevel();
            }
        }

        public void LoadSceneByName(string sceneName)
        {
            SceneManager.LoadScene(sceneName);
        }

        public void ShowOutro()
        {
            //show outro panel
            UIManager.ShowUiElement("Outro Panel", "Player GUI");

            //hide elements
            UIManager.HideUiElement("Interface Panel", "Player GUI");
            UIManager.HideUiElement("Highscore Panel", "Player GUI");
        
            //play outro track
            SoundManager.Instance.PlayMusic(outro, true);
        }

        public void GameStateActive()
        {
            GameManager.State = GameState.Active;
        }

        public void GameStatePaused()
        {
            GameManager.State = GameState.Paused;
        }
        public void Quit()
        {
            Application.Quit();
        }

        public void ShareScreenshotWithLevelName()
        {
            string screenShotName = "screenshot.png";
            // The old file is deleted first because delayedShare treats the file's existence as
            // the sign that the new capture has been written.
            string destination = Application.persistentDataPath + "/" + screenShotName;


            if (File.Exists(destination))
            {
                File.Delete(destination);
            }
            ScreenCapture.CaptureScreenshot(screenShotName);
            Debug.Log("Taking screenshot");
                
            // The message carries the current level key, and the same key tags the analytics event
            // below.
            StartCoroutine(delayedShare(destination, "I completed the level " + LevelManager.Instance.level.levelKey + " on Solvetec!"));

            Analytics.CustomEvent("SHARE-" + LevelManager.Instance.level.levelKey);
        }

        public void ShareScreenshotWithText(string text)
        {
            string screenShotName = "screenshot.png";

            string destination = Application.persistentDataPath + "/" + screenShotName;

            if (File.Exists(destination))
            {
                File.Delete(destination);
            }
            ScreenCapture.CaptureScreenshot(screenShotName);

            StartCoroutine(delayedShare(destination, text));
        }

        /// <summary>
        /// Checks every 0.05 s in real time, which is unaffected by Time.timeScale. It has no time
        /// limit and keeps waiting if the file never appears.
        /// </summary>
        System.Collections.IEnumerator delayedShare(string screenShotPath, string text)
        {
            while (!File.Exists(screenShotPath))
            {
                yield return new WaitForSecondsRealtime(0.05f);
            }

            // Passes the message, the screenshot path and the PNG MIME type to the native share
            // call.
            NativeShare.Share(text,
                screenShotPath,
                string.Empty,
                string.Empty,
                "image/png",
                true,
                string.Empty);

        }

    }
}
