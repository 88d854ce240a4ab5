using UnityEngine;
using UnityEngine.UI;

namespace Gun_Selection
{
    /// <summary>
    /// The rifles panel entry of one shop gun: its grade label, its button and its icon.
    /// </summary>
    public class Gun_UI : MonoBehaviour
    {
        public Text gradeText;
        public Button dedicatedRiflesSectionButton;
        public Image gunIconImage;
    }
}
