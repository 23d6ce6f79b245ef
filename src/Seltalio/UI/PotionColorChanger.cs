/*
 * Shows a potion's fluid by its state: Full tints the fluid mesh with basicColor and shows it,
 * while Empty and Locked reset it to white and hide it.
 */
using Seltalio.data;
using UnityEngine;

namespace Seltalio.UI
{
	public class PotionColorChanger : MonoBehaviour
	{
		[SerializeField]
		private MeshRenderer currentFluidMaterial;

		private Material _newFluidMaterial;

		public Color basicColor;
		public Color mediumColor;
		public Color bestColor;

		public void SetPotionState (Potion.PotionState state)
		{
			// States without a case here leave the material and visibility unchanged.
			switch (state) {
				case Potion.PotionState.Empty:
					// Reading Renderer.material gives this renderer its own material instance, so
					// the tint does not reach other objects sharing the asset.
					_newFluidMaterial = currentFluidMaterial.material;
					_newFluidMaterial.SetColor ("_Color", Color.white);
					currentFluidMaterial.material = _newFluidMaterial;
					currentFluidMaterial.enabled = false;
					break;
				case Potion.PotionState.Full:
					_newFluidMaterial = currentFluidMaterial.material;
					_newFluidMaterial.SetColor ("_Color", basicColor);
					currentFluidMaterial.material = _newFluidMaterial;
					currentFluidMaterial.enabled = true;
					break;
				case Potion.PotionState.Locked:
					_newFluidMaterial = currentFluidMaterial.material;
					_newFluidMaterial.SetColor ("_Color", Color.white);
					currentFluidMaterial.material = _newFluidMaterial;
					currentFluidMaterial.enabled = false;
					break;
			}
		}
	}
}
