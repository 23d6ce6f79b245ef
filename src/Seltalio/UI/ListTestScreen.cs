/*
 * Exercises a ScrollView fed by an adapter. Start fills the adapter with 0 to newElem−1 (0 to 99
 * by default), builds a second list of 100 to 105 and wires both buttons to OnButtonClicked. The
 * add button clears the adapter and adds the second list, leaving six items.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Seltalio.UI
{
    public class ListTestScreen : UIScreen
    {
        [SerializeField] ScrollView scrollView;
        [SerializeField] GameObject clearList;
        [SerializeField] GameObject addNew;

        public GameObject ListItemPrefab1;
        public GameObject ListItemPrefab2;
        public GameObject ListItemPrefab3;
        public GameObject ListItemPrefab4;
        public UIGrid grid;
        /// <summary>
        /// Count of initial items; the default of 100 gives values 0 through 99.
        /// </summary>
        public int newElem = 100;
        /// <summary>
        /// Built in Start with this screen passed in, so Start must run before any button click
        /// reaches OnButtonClicked.
        /// </summary>
        private MyArrayAdapter _adapter;
        private List<int> listNew;

        public void Start()
        {
            var initialList = new List<int>();
            listNew = new List<int>();
            listNew.Add(100);
            listNew.Add(101);
            listNew.Add(102);
            listNew.Add(103);
            listNew.Add(104);
            listNew.Add(105);

            for (int i = 0; i < newElem; i++)
            {
                initialList.Add(i);  
            }
            _adapter = new MyArrayAdapter(initialList, this);

            scrollView.SetAdapter(_adapter);

            UIEventListener.Get(addNew.gameObject).onClick += OnButtonClicked;
            UIEventListener.Get(clearList.gameObject).onClick += OnButtonClicked;
        }

        public override void Init(object preparePayload = null)
        {
            // The payload passed in is ignored and null goes to the base.
            base.Init(null);
        }

        public override bool isFullyOpaque
        {
            get
            {
                // Returns true, marking this test screen as covering everything behind it.
                return true;
            }
        }

        public void OnButtonClicked(GameObject sender)
        {
            if (sender == clearList.gameObject)
            {
            }
            else if (sender == addNew.gameObject)
            {
                _adapter.Clear();
                _adapter.AddMany(listNew); 
            }
        }
    }
}
