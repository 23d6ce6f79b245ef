/*
 * Shows exactly one of two symbol objects, activeSymbol or inactiveSymbol, according to a flag;
 * either reference may be null and is then skipped.
 */
using UnityEngine;

namespace DorteVan
{
    public class InteractSymbolSwapper : MonoBehaviour
    {
        public GameObject activeSymbol;
        public GameObject inactiveSymbol;

        /// <summary>
        /// False until SetState is called, so Start shows the inactive symbol.
        /// </summary>
        bool _isActive;

        // Use this for initialization
        void Start()
        {
            if (inactiveSymbol != null)
            {
                inactiveSymbol.SetActive(!_isActive);
            }

            if (activeSymbol != null)
            {
                activeSymbol.SetActive(_isActive);
            }
        }

        public void SetState(bool isActive)
        {
            // The objects are touched only when the state changes; the flag is stored either way.
            if(_isActive != isActive)
            {
                if (inactiveSymbol != null)
                {
                    inactiveSymbol.SetActive(!isActive);
                }

                if (activeSymbol != null)
                {
                    activeSymbol.SetActive(isActive);
                }
            }
			
            _isActive = isActive;
        }
    }
}
