using Game.Events;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Game
{
    /// <summary>
    /// Kept across scene loads: starts and resets the game, keeps the score and plays the clips.
    /// </summary>
    public class GameManager : MonoBehaviour
    {
        [SerializeField] private GameEventSO events;
        [SerializeField] private LevelStateSO levelState;
        [SerializeField] private AudioSource audioSource;

        protected void Awake()
        {
            DontDestroyOnLoad(gameObject);
        }

        private void OnEnable()
        {
            events.OnStartPlaying += StartPlaying;
            events.OnScoreChange += ScoreChange;
            events.OnGameOver += GameOver;
            events.OnGameReset += GameReset;
            events.OnPlayClip += PlayClip;
        }

        private void OnDisable()
        {
            events.OnStartPlaying -= StartPlaying;
            events.OnScoreChange -= ScoreChange;
            events.OnGameOver -= GameOver;
            events.OnGameReset -= GameReset;
            events.OnPlayClip -= PlayClip;
        }

        private void StartPlaying()
        {
            levelState.Reset();
            SceneManager.LoadScene("Game");
        }

        private void ScoreChange(int scoreChange)
        {
            levelState.score += scoreChange;
        }

        private void GameOver(int score)
        {
            events.RaiseSwitchScreen("gameover");
        }

        private void GameReset()
        {
            SceneManager.LoadScene("Title");
            events.RaiseSwitchScreen("title");
        }

        private void PlayClip(AudioClip clip, float volumeScale)
        {
            audioSource.PlayOneShot(clip, volumeScale);
        }
    }
}
