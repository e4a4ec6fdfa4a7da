/*
 * Holds the test build panel's name label and forwards its Cancel and Accept buttons to
 * BuildController.
 */
using GALMEZA.Portable.UI;
using UnityEngine;
using UnityEngine.UI;

namespace GALMEZA.Game.Build.TestUI
{
    public class BuildingUIController : UIController
    {
        public Text currentObjectID;
        public int _currentOjbectId = 0;

        public string CurrentConstructionName
        {
            get { return _currentConstructionName; }

            // Setting the name also copies it into the label when one is assigned; assigning the
            // public field directly skips the label.
            set
            {
                _currentConstructionName = value;

                if (currentObjectID)
                {
                    currentObjectID.text = _currentConstructionName;
                }
            }
        }

        public string _currentConstructionName = string.Empty;

        public void Cansel()
        {
            BuildController.Instance.Cancel();
        }

        public void Accept()
        {
            BuildController.Instance.AcceptPlaceItem();
        }
    }
}
