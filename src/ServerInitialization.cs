/*
 * Startup sequence that survives scene loads. It starts game service initialization and a timeout
 * coroutine together. Once the service reports back or 10 s pass, it initializes the server and
 * logs in. It then waits out what remains of a 2 s window counted from Awake before loading the
 * Game scene.
 */
using System;
using System.Collections;
using UnityEngine;

public class ServerInitialization : MonoBehaviour {
    private const float _BUFFER_OFFSET = 2.0f;
    private DateTime _bufferTime;
    private float _timeOut = 10f;
    private float _startTime;
    private bool _gameServiceReturned = false;

    private void Awake() {
        _bufferTime = DateTime.UtcNow.AddSeconds(_BUFFER_OFFSET);
        DontDestroyOnLoad(this);
    }

    private void Start() {
        Debug.Log("StateInitialization() - Initialize the server & login the user.");
        _startTime = Time.time;
        StartCoroutine(TimeOut());

        GameService.Init(() => {
            _gameServiceReturned = true;
        });
    }

    private void OnGameSerivceInit() {
        Debug.Log("StateInitialization() - Game Service is initialized, attempting to init server.");
        LANTAVAN.Server.ServerAssistant.Initialization(() => {
            Debug.Log("StateInitialization() - Server is initialized, attempting to login.");
            LANTAVAN.Server.ServerAssistant.Login(() => {
                // Example: login finishing 0.5 s after Awake leaves 1.5 s to wait; finishing 3 s
                // after Awake gives -1, clamped to 0.
                var timeWait = Mathf.Clamp((float)(_bufferTime - DateTime.UtcNow).TotalSeconds, 0, _BUFFER_OFFSET);

                //  Additional wait is used to make sure 'splash' is shown for a few seconds at least.
                StartCoroutine(WaitThenLoad(timeWait));
            });
        });
    }

    private IEnumerator TimeOut() {
        // Whichever comes first ends the loop, so server setup still starts when the game service
        // never calls back.
        while (Time.time - _startTime < _timeOut && !_gameServiceReturned) {
            yield return null;
        }
        OnGameSerivceInit();
    }

    private IEnumerator WaitThenLoad(float waitTime) {
        yield return new WaitForSeconds(waitTime);
        OnInitComplete();
    }

    private void OnInitComplete() {
        Application.LoadLevel("Game");
    }
}
