/*
 * Shows the final score and the top-ten table after a game. On enable it loads saved scores, binds
 * the UI elements and decides whether the player may enter a name: if the score qualifies, a name
 * field is shown, otherwise the table. Typing a name saves the score once, then the field is
 * swapped for the refreshed table. The back button raises a game reset event.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UIElements;

namespace Game.UI
{
    public class GameOverScreen : UIBaseScreen
    {
        [SerializeField] private LevelStateSO levelState;
        /// <summary>
        /// Replaced by a fresh instance and reloaded on every enable.
        /// </summary>
        [SerializeField] private HighScoreManager highscores;
        [SerializeField] private VisualTreeAsset highscoreRow;

        private Button btnBack;
        private Label lblScreenScore;
        private TextField txtScoreName;
        private VisualElement highscoreInput;
        private VisualElement highscoreList;
        private VisualElement highscoreListParent;
        private int thisScore;

        protected override void Awake()
        {
            base.Awake();
            
        }

        protected void OnDisable()
        {
            if (btnBack != null)
            {
                btnBack.clickable.clicked -= BackToTitle;
            }

            if (txtScoreName != null)
            {
                txtScoreName.UnregisterValueChangedCallback(OnNameChange);

            }
        }

        protected void OnEnable()
        {
            // A new manager each time, so the table reflects what earlier games saved.
            highscores = new HighScoreManager();
            highscores.Load();
            VisualElement root = uiDocument.rootVisualElement;
            btnBack = root.Q<Button>("BtnBackToTitle");
            btnBack.clickable.clicked += BackToTitle;
            highscoreList = root.Q<VisualElement>("HighScoreList");
            highscoreListParent = root.Q<VisualElement>("HighScoreListParent");
            highscoreInput = root.Q<VisualElement>("HighScoreInput");
            lblScreenScore = highscoreInput.Q<Label>("LblScore");
            txtScoreName = highscoreInput.Q<TextField>("TxtHighScoreName");
            txtScoreName.RegisterValueChangedCallback(OnNameChange);
            LoadScreenChoice();
            UpdateHighScore();
       }

        private void OnNameChange(ChangeEvent<string> evt)
        {
            // Forces the name to upper case as it is typed.
            txtScoreName.value = txtScoreName.value.ToUpper();

            if (txtScoreName.value.Length > 0)
            {
                SaveScore();
            }
        }

        private void LoadScreenChoice()
        {
            Debug.Log(levelState.score);
            lblScreenScore.text = levelState.score.ToString();
            thisScore = levelState.score;   
            // Scores are stored highest first, so Last is the lowest: the name field appears while
            // fewer than ten are saved or when this score is strictly higher than the lowest; a
            // tie does not qualify.
            if (highscores.Scores.Count < 10 || highscores.Scores.Last().score < levelState.score)
            {
                highscoreInput.style.display = DisplayStyle.Flex;
                highscoreListParent.style.display = DisplayStyle.None;
                txtScoreName.Focus();
            }
            else
            {
                highscoreInput.style.display = DisplayStyle.None;
                highscoreListParent.style.display = DisplayStyle.Flex;
                UpdateHighScore();
            }
        }
        void SaveScore()
        {
            // Unregistering first means only the first non-empty name value is stored, as later
            // edits no longer reach this method.
            txtScoreName.UnregisterValueChangedCallback(OnNameChange);
            highscores.Add(txtScoreName.value, thisScore);
            highscoreInput.style.display = DisplayStyle.None;
            highscoreListParent.style.display = DisplayStyle.Flex;
            UpdateHighScore();

        }
        private void BackToTitle()
        {
            events.RaiseGameReset();
        }

        private VisualElement BindHighscoreRow(HighScoreManager.HighScore hs, int rank)
        {
            // Each row is a fresh copy of the row template with its three labels filled.
            var row = highscoreRow.CloneTree();
            row.Q<Label>("LblPlayerName").text = $"{hs.name}";
            row.Q<Label>("LblPlayerScore").text = $"{hs.score}";
            row.Q<Label>("LblRank").text = $"{rank}";
            return row;
        }

        private void UpdateHighScore()
        {
            // Reloads from storage so rows match what Add just saved; ranks start at 1 in table
            // order.
            highscores.Load();
            highscoreList.Clear();
            int i = 1;
            foreach (var hs in highscores.Scores)
            {
                Debug.Log($"{hs.name} ... {hs.score}");
                var row = BindHighscoreRow(hs, i++);
                highscoreList.Add(row);
            }
        }
    }
}
