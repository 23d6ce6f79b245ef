using System;
using Seltalio.data;
using UnityEngine;

namespace Seltalio.UI
{
	/// <summary>
	/// Info button beside the shard sockets for one shard kind the selected socket takes: shows the
	/// kind's icon, name and effect, and reports a tap with the kind.
	/// </summary>
	public class ShardEquipInfo : MonoBehaviour
	{
		[SerializeField]
		private UISprite _icon;

		[SerializeField]
		private UILabel _nameLabel;

		[SerializeField]
		private UILabel _descriptionLabel;

		private Shard.Kind _kind = Shard.Kind.None;
		private Action<Shard.Kind> _onClicked;

		public void SetInfo(Shard.Kind kind, Action<Shard.Kind> onClicked)
		{
			_kind = kind;
			_onClicked = onClicked;

			Sprites.SelectSprite(_icon, ShardData.GetIcon(kind));
			_icon.MakePixelPerfect();
			_nameLabel.text = ShardData.GetShortName(kind);
			_descriptionLabel.text = ShardData.GetShortDescription(kind);
		}

		/// <summary>
		/// Sent by NGUI when the button's collider is tapped.
		/// </summary>
		private void OnClick()
		{
			if (_kind != Shard.Kind.None && _onClicked != null)
			{
				_onClicked(_kind);
			}
		}
	}
}
