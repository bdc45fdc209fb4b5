/*
 * An in-game log viewer. While enabled, it captures each Unity log message into a list capped at
 * maxLogCount and draws the entries newest first in a draggable IMGUI window. Visibility toggles
 * with F4 or by shaking the device; shaking needs repeated strong accelerations spaced apart, with
 * a cooldown between toggles. Clear empties the list, and Collapse hides an entry whose message
 * matches the one logged just before it.
 */
using System.Collections.Generic;

namespace Consolation
{
    using UnityEngine;

    class Console : MonoBehaviour
    {

        KeyCode toggleKey = KeyCode.F4;
        bool shakeToOpen = true;
        float shakeAcceleration = 5f;
        bool restrictLogCount = true;
        int maxLogCount = 100;
        #region Internal

        struct Log
        {
            public string message;
            public string stackTrace;
            public LogType type;
        }


        Vector2 scrollPosition;
        bool visible;
        bool collapse;
        readonly List<Log> logs = new List<Log>();
        /// <summary>
        /// A width of 10000 exceeds any window, so the whole top 20 pixels act as the drag handle.
        /// </summary>
        readonly Rect titleBarRect = new Rect(0, 0, 10000, 20);

        /// <summary>
        /// Sized from the screen at construction, with margin pixels on each side; margin is a
        /// const, so it is usable here though declared below.
        /// </summary>
        Rect windowRect = new Rect(margin, margin, Screen.width - (margin * 2), Screen.height - (margin * 2));
        static readonly Dictionary<LogType, Color> logTypeColors = new Dictionary<LogType, Color> {
			{ LogType.Assert, Color.white },
			{ LogType.Error, Color.red },
			{ LogType.Exception, Color.red },
			{ LogType.Log, Color.white },
			{ LogType.Warning, Color.yellow },
		};

        const int margin = 20;

        static readonly GUIContent clearLabel = new GUIContent("Clear", "Clear the contents of the console.");
        static readonly GUIContent collapseLabel = new GUIContent("Collapse", "Hide repeated messages.");

        #endregion

        void OnEnable()
        {
            // Unity then calls HandleLog for each log message until OnDisable clears the callback.
            Application.RegisterLogCallback(HandleLog);
        }

        void OnDisable()
        {
            Application.RegisterLogCallback(null);
        }

        void Update()
        {

            if (Input.GetKeyDown(toggleKey))
            {
                visible = !visible;
            }

            // Unscaled time keeps the shake timers running while the game is paused or slowed.
            _shakeFilteringTime += Time.unscaledDeltaTime;
            _deltaTimeSinceLastShakeToggle += Time.unscaledDeltaTime;

            if (shakeToOpen)
            {

                // A shake counts when the squared acceleration exceeds 5, and at most once per
                // half second.
                if (Input.acceleration.sqrMagnitude > shakeAcceleration && _shakeFilteringTime > 0.5f)
                {
                    _shakeFilteringTime = 0;
                    _shakeCount++;

                    // Opening needs a fifth counted shake; when already visible, one shake closes
                    // it. Any shake toggle is refused within 2 seconds of the previous shake
                    // toggle, and also during the first 2 seconds after start.
                    if (_shakeCount > 4 || visible)
                    {
                        if (_deltaTimeSinceLastShakeToggle > 2f)
                        {
                            visible = !visible;
                            _deltaTimeSinceLastShakeToggle = 0f;
                            _shakeCount = 0;
                        }
                    }
                }
            }

            // More than 2 seconds without a counted shake restarts the count, so the five opening
            // shakes must each follow within 0.5 to 2 seconds.
            if (_shakeFilteringTime > 2f)
            {

                _shakeCount = 0;
            }
        }

        int _shakeCount = 0;
        float _deltaTimeSinceLastShakeToggle = 0;
        float _shakeFilteringTime = 0;

        void OnGUI()
        {
            if (!visible)
            {
                return;
            }

            // GUILayout.Window returns the rect after any drag, so storing it keeps the window
            // where it was moved; 123456 is its fixed id.
            windowRect = GUILayout.Window(123456, windowRect, DrawConsoleWindow, "Console. " + (shakeToOpen ? "Shake to close." : "Press F4 to close."));
        }

        void DrawConsoleWindow(int windowID)
        {
            DrawLogsList();
            DrawToolbar();

            GUI.DragWindow(titleBarRect);
        }

        void DrawLogsList()
        {
            scrollPosition = GUILayout.BeginScrollView(scrollPosition);

            // Walks from the newest entry backward so the latest log is drawn at the top.
            for (int i = logs.Count - 1; i >= 0; --i)
            {
                Log log = logs[i];
                // With collapse on, an entry is skipped when it matches the one before it. For
                // example, three identical messages in a row show only the oldest.
                if (collapse && i > 0)
                {
                    if (log.message == logs[i - 1].message)
                    {
                        continue;
                    }
                }

                GUI.contentColor = logTypeColors[log.type];

                GUILayout.Label(log.message + " " + log.stackTrace);


            }

            GUILayout.EndScrollView();

            // Resets the colour so later IMGUI drawing is not tinted by the last entry.
            GUI.contentColor = Color.white;
        }

        void DrawToolbar()
        {
            GUILayout.BeginHorizontal();

            if (GUILayout.Button(clearLabel))
            {
                logs.Clear();
            }

            collapse = GUILayout.Toggle(collapse, collapseLabel, GUILayout.ExpandWidth(false));

            GUILayout.EndHorizontal();
        }

        void HandleLog(string message, string stackTrace, LogType type)
        {
            logs.Add(new Log
            {
                message = message,
                stackTrace = stackTrace,
                type = type,
            });

            TrimExcessLogs();
        }


        void TrimExcessLogs()
        {
            if (!restrictLogCount)
            {
                return;
            }

            // With maxLogCount 100 and 101 entries, the single oldest entry at index 0 is removed.
            // Because each message trims, the excess is normally one.
            var amountToRemove = Mathf.Max(logs.Count - maxLogCount, 0);

            if (amountToRemove == 0)
            {
                return;
            }

            logs.RemoveRange(0, amountToRemove);
        }
    }
}
