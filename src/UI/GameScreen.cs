/*
 * Runs the in-game HUD: a score label that counts toward the running total, and a bonus panel
 * listing offered weapon upgrades as clickable cards. Score changes only add to a target, and
 * Update moves the shown score toward it each frame. Clicking a card hides the panel and raises
 * the upgrade event with that card's upgrade. Starting a new game zeroes both scores.
 */
using System.Collections.Generic;
using System.Linq;
using Game.Character;
using UnityEngine;
using UnityEngine.UIElements;

namespace Game.UI
{
    public class GameScreen : UIBaseScreen
    {
        [SerializeField] private VisualTreeAsset bonusCardAsset;

        private Label lblScore;
        private int score;

        /// <summary>
        /// Running total of all score changes; the label counts toward it rather than jumping.
        /// </summary>
        private int desiredScore;
        private VisualElement bonusSelect;
        private List<VisualElement> bonusSelectCards;
        private List<WeaponUpgrade> bonusSelectWeps;
        protected override void Awake()
        {
            base.Awake();
            bonusSelectCards = new List<VisualElement>();
            bonusSelectWeps = new List<WeaponUpgrade>();
            // Subscribed in Awake and removed in OnDestroy, so the reset still arrives while the
            // screen is inactive.
            events.OnStartPlaying += Events_OnStartPlaying;
        }

        private void Events_OnStartPlaying()
        {
            score = 0;
            desiredScore = 0;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            events.OnStartPlaying -= Events_OnStartPlaying;
        }

        protected void OnEnable()
        {
            VisualElement root = uiDocument.rootVisualElement;
            lblScore = root.Q<Label>("LblScore");
            bonusSelect = root.Q<VisualElement>("BonusSelect");
            // Starts with an empty bonus panel each time the screen is enabled.
            bonusSelect.Clear();
            events.OnScoreChange += Events_OnScoreChange;
            events.OnSpawnWave += Events_OnSpawnWave;
            events.OnBonusSelect += Events_OnBonusSelect;
        }

        private void Events_OnBonusSelect(List<WeaponUpgrade> weaponUpgrades)
        {
            // Clears the panel and both lists so each offer replaces the previous cards.
            bonusSelect.Clear();
            bonusSelectCards.Clear();
            bonusSelectWeps.Clear();
            bonusSelect.style.display = DisplayStyle.Flex;
            bonusSelect.visible = true;
            weaponUpgrades.ForEach(b =>
            {
                
                var newCard = bonusCardAsset.CloneTree();
                // Finds the icon button and text label by USS class name rather than element name.
                var btnIcon = newCard.Q<Button>(null,"bonus-card__icon");
                var lblText = newCard.Q<Label>(null, "bonus-card__text");
                btnIcon.style.backgroundImage = new StyleBackground(b.icon);
                // Each card's handler captures its own upgrade, so a click sends the upgrade shown
                // on that card.
                btnIcon.clickable.clicked += () =>
                {
                    SelectBonus(b);

                };
                lblText.text = b.title;
                bonusSelectCards.Add(newCard);
                bonusSelect.Add(newCard);
                bonusSelectWeps.Add(b);
                bonusSelect.Add(newCard);
            });
        }

        private void SelectBonus(WeaponUpgrade b)
        {
            bonusSelect.style.display = DisplayStyle.None;
            bonusSelect.visible = false;
            events.RaiseUpgradeWeapon(b);
        }

        protected void OnDisable()
        {
            events.OnScoreChange -= Events_OnScoreChange;
            events.OnSpawnWave -= Events_OnSpawnWave;
            events.OnBonusSelect -= Events_OnBonusSelect;

            StopAllCoroutines();
        }

        private void Events_OnSpawnWave(int level)
        {
            // Level 0 resets the shown score and label; the target score is left as it is.
            if(level == 0)
            {
                lblScore.text = "0";
                score = 0;
            }
        }

        private void Events_OnScoreChange(int scoreChange)
        {
            // Negative changes lower the target, and Update then drops the shown score to it at
            // once.
            desiredScore += scoreChange;
            
        }

        /// <summary>
        /// Counts up at least 10 per frame, faster for large gaps: 100 more above 1000 and 1000
        /// more above 10000. It stops on the target, e.g. a target of 25 shows 010, 020, then 025,
        /// and drops to a lower target at once.
        /// </summary>
        void Update()
        {
            if(score != desiredScore)
            {
                // Both checks can pass: a gap of 20000 adds 1000, then 100, then 10, for 1110 in
                // one frame.
                if(desiredScore - score > 10000)
                {
                    score += 1000;
                }
                if (desiredScore - score > 1000)
                {
                    score += 100;
                }
                score += 10;
            }

            score = Mathf.Min(desiredScore, score);
            lblScore.text = score.ToString("000");
        }
    }
}
