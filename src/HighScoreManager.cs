/*
 * Keeps a top-ten high score table that persists as JSON in PlayerPrefs under one key, with Load
 * reading it back and Add rewriting it after every insert.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Game
{
    //Load scores with PlayerPrefs, store as a serialized JSON string
    
    public class HighScoreManager
    {
        private List<HighScore> scores = new List<HighScore>();

        public List<HighScore> Scores => scores;

        public void Add(string name, int score)
        {
            scores.Add(new HighScore() { name = name, score = score });
            var highscores = new HighScores();
            // Sorts highest first and keeps ten: adding to a full table of ten gives eleven, and
            // the lowest is dropped.
            highscores.scores = new List<HighScore>(scores.OrderByDescending(s => s.score).Take(10).ToArray());
            scores = highscores.scores;
            string json = JsonUtility.ToJson(highscores);
            PlayerPrefs.SetString("HIGH_SCORES", json);
            PlayerPrefs.Save();
        }

        public void Load()
        {
            // With no saved entry, the default JSON parses to an empty list.
            var highscores = JsonUtility.FromJson<HighScores>(PlayerPrefs.GetString("HIGH_SCORES", "{ \"scores\":[] }"));
            scores.Clear();
            scores = new List<HighScore>(highscores.scores.ToArray());
        }

        internal void Clear()
        {
            Load();
            scores.Clear();
            // Each Add saves, so this writes ten zero-score entries to storage.
            for (int i = 0; i < 10; i++)
            {
                Add("Player", 0);
            }

        }

        [Serializable]
        private struct HighScores {
            public List<HighScore> scores;
        }
        [Serializable]
        public struct HighScore {
            public string name;
            public int score;
        }
    }
}
