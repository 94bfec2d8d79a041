using System.Collections.Generic;
using UnityEngine;

namespace QuataVik
{
    /// <summary>
    /// Shows each tutorial hint on the bottom tutorial panel until it is marked played; played ids
    /// are kept in the saved player preferences.
    /// </summary>
    public class TutorialAssistant : MonoBehaviour
    {
        public static TutorialAssistant Instance { get; private set; }

        [SerializeField] private TutorialHand hand;
        [SerializeField] private List<TutorialHint> hints = new List<TutorialHint>
        {
            new TutorialHint { id = "first_tap", text = "Tap or swipe on the enemies to hit them", arrowIndex = 0 },
            new TutorialHint { id = "select_spell_magic_missile", text = "Select Magic Missile: it will be casted automatically", arrowIndex = 1 },
            new TutorialHint { id = "upgrade_spell_magic_missile", text = "Upgrade Magic Missile to deal more damage", arrowIndex = 1 },
            new TutorialHint { id = "select_spell_fireball", text = "Fireball is unlocked: select it for a spell slot", arrowIndex = 1 }
        };

        private string currentId;

        private void Awake()
        {
            if (Instance != null)
            {
                DestroyImmediate(gameObject);
                return;
            }

            Instance = this;
            DontDestroyOnLoad(gameObject);
        }

        public bool IsTutorialPlayed(string id)
        {
            return PersistentDataSync.Instance.GameData().playerPreferences.GetBool(id);
        }

        /// <summary>
        /// A played hint is not shown again. Callers pass no hand parent; the hand is placed
        /// through SetHandParent.
        /// </summary>
        public void ShowTutorialById(string id, Transform handParent = null)
        {
            if (IsTutorialPlayed(id))
            {
                return;
            }

            TutorialHint hint = hints.Find(h => h.id == id);
            currentId = id;
            GameController.Instance.bottomTutorialPanel.ShowWithText(hint.text, hint.arrowIndex);
        }

        /// <summary>
        /// Marking the hint on screen as played also takes it and the hand away.
        /// </summary>
        public void SetTutorialPlayed(string id)
        {
            PersistentDataSync.Instance.GameData().playerPreferences.SetBool(id, true);

            if (id == currentId)
            {
                currentId = null;
                GameController.Instance.bottomTutorialPanel.Hide();
                DismissHand();
            }
        }

        public TutorialHand GetHand()
        {
            return hand;
        }

        public void SetHandParent(Transform parent)
        {
            hand.transform.SetParent(parent, false);
            hand.Show();
        }

        public void DismissHand()
        {
            hand.Dismiss();
        }
    }

    /// <summary>
    /// A hint's text and which of the panel's three arrow positions it uses.
    /// </summary>
    [System.Serializable]
    public class TutorialHint
    {
        public string id;
        public string text;
        public int arrowIndex;
    }
}
