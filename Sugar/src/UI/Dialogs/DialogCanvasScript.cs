/*
 * Renders one dialog message at a time: a portrait picked through speaker and variant, the body
 * text, the mask and continue controls, and the panel's place on screen. Portrait sprites are
 * built from files on first use and cached until UnloadSprites destroys their textures. Each
 * canvas is instantiated from a prefab and hands itself back to the UI manager when its window
 * closes. Its Next hook advances DialogManager.
 */
using UnityEngine;
using System.Collections.Generic;
using Sugar.Dialogs;
using System.Linq;
using UnityEngine.UI;
using Sugar.UI.Dialogs;

namespace Sugar.UI.Dialogs
{
    public class DialogCanvasScript : BaseCanvas, IDialogCanvas {

		public GameObject Background;
		public RectTransform PortraitContainerTransform;
		public RectTransform PortraitTransform;
		public Image PortraitImage;
		public RectTransform TextContainerTransform;
		public Text Text;
		public RectTransform DialogPanelTransform;
		public UICollider UICollider;
		public GameObject Screen;
		public GameObject FullscreenCollider;
		public GameObject NextButton;
		public GameObject NextPrompt;

		public string DialogName;

		/// <summary>
		/// Sprites keyed by portrait file id, filled lazily by GetSprite.
		/// </summary>
		private readonly Dictionary<string, Sprite> portraitSprites = new Dictionary<string, Sprite>();
		/// <summary>
		/// Last orientation applied. It starts at the enum's default, so a first message with that
		/// orientation keeps the prefab's layout.
		/// </summary>
		private Dialog.SpeakerOrientation currentOrientation;
		
		public static DialogCanvasScript Create(string layer, int sortingOrder) {
			var prefab = Resources.Load("UI/Dialogs/Prefabs/DialogCanvas");
			var clone = Instantiate(prefab);
			var cloneGo = clone as GameObject;
			var canvas = cloneGo.GetComponent<DialogCanvasScript>();
			Initialize(canvas, layer, sortingOrder);
			// Closing the window hands this canvas back to the UI manager through ReturnCanvas.
			canvas.GetWindow().OnWindowClosed += canvas.ReturnCanvas;
			return canvas;
		}

		private void ReturnCanvas() {
			Application.SystemServices.SceneResources.UIManager.ReturnCanvas<DialogCanvasScript>(this);
		}

		public void Show(string dialogName, Dialog.Message message, bool tutorial = false) {
			DialogName = dialogName;
			var portrait = GetPortrait(message);
			PortraitImage.sprite = GetSprite(portrait.File.Id);
			PortraitImage.SetNativeSize();
			var portraitImageRect = PortraitImage.sprite.rect;
			var portraitSize = new Vector2(portraitImageRect.width, PortraitImage.sprite.rect.height);
			PortraitImage.rectTransform.sizeDelta = portraitSize;
			// The portrait column is the sprite width plus the portrait's offset, and the text
			// gets the rest of message.Width. For example, width 600, sprite 128 and offset 16
			// give 144 and 456.
			var portraitWidth = portraitSize.x + portrait.Offset;
			PortraitContainerTransform.sizeDelta = new Vector2(portraitWidth, PortraitContainerTransform.sizeDelta.y);
			TextContainerTransform.sizeDelta = new Vector2(message.Width - portraitWidth, TextContainerTransform.sizeDelta.y);
			Text.text = message.Body;
			Text.fontSize = message.FontSize;
			
			Screen.SetActive(message.Mask);
			// The full-screen collider stays on except for an unmasked tutorial message.
			FullscreenCollider.SetActive(message.Mask || !tutorial);
			NextPrompt.SetActive(message.ContinueButton);
			NextButton.SetActive(message.ContinueButton);
			SetOrientation(message.SpeakerOrientation, portraitSize.x);
			SetPosition(message);
		}

		private Portrait GetPortrait(Dialog.Message message) {
			var manager = Application.SystemServices.SystemManager.DialogManager;
			// First throws when no speaker, variant or portrait matches, so every message must
			// name existing ones.
			var speaker = manager.Speakers.First(s => s.Name == message.SpeakerName);
			var variant = speaker.Variants.First(s => s.Name == message.VariantName);
			var portrait = manager.Portraits.First(p => p.File.Id == variant.PortraitFileId);

			return portrait;
		}

		private Sprite GetSprite(string fileId) {
			Sprite sprite = null;

			if (portraitSprites.ContainsKey(fileId)) {
				sprite = portraitSprites[fileId];
			} else {
				var portrait = Application.SystemServices.SystemManager.DialogManager.Portraits.First(p => p.File.Id == fileId);
				var texture = Common.Utility.CreateTexture(portrait.File);
				// The sprite spans the whole texture with its pivot at the bottom-left corner.
				sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero);
				portraitSprites.Add(fileId, sprite);
			}

			return sprite;
		}

		public void UnloadSprites() {
			while (portraitSprites.Count > 0) {
				// Keys and Values enumerate in the same order, so the last key and last value
				// belong to one entry. Its texture is destroyed before the entry is removed.
				var fileId = portraitSprites.Keys.Last();
				var portrait = portraitSprites.Values.Last();
				Destroy(portrait.texture);
				portraitSprites.Remove(fileId);
			}
		}

		private void SetOrientation(Dialog.SpeakerOrientation orientation, float portraitWidth) {
			// Anchors are only rewritten when the side differs from the last message's.
			if (orientation != currentOrientation) {
				// Left pins the portrait column to the panel's left edge and the text to its right
				// edge, with the portrait anchored at its column's bottom-right corner, 16 units
				// up.
				if (orientation == Dialog.SpeakerOrientation.Left) {
					// Set orientation for portrait at left
					PortraitTransform.localEulerAngles = Vector3.zero;
					PortraitTransform.anchoredPosition = new Vector2(0f, 16f);
					PortraitTransform.anchorMin = new Vector3(1f, 0f);
					PortraitTransform.anchorMax = new Vector3(1f, 0f);
					PortraitContainerTransform.pivot = new Vector2(0f, 0f);
					PortraitContainerTransform.anchorMin = new Vector2(0f, 0f);
					PortraitContainerTransform.anchorMax = new Vector2(0f, 1f);
					TextContainerTransform.pivot = new Vector2(1f, 0f);
					TextContainerTransform.anchorMin = new Vector2(1f, 0f);
					TextContainerTransform.anchorMax = new Vector2(1f, 1f);
					
				} else {
					// Set orientation for portrait at right
					PortraitTransform.eulerAngles = new Vector3(0f, 180f, 0f);
					PortraitTransform.anchoredPosition = new Vector2(0f, 16f);
					PortraitTransform.anchorMin = Vector2.zero;
					PortraitTransform.anchorMax = Vector2.zero;
					// Mirrored layout: the column pins to the right edge and the text to the left.
					// The portrait, turned 180 degrees about Y, anchors at its column's
					// bottom-left.
					PortraitContainerTransform.pivot = new Vector2(1f, 0f);
					PortraitContainerTransform.anchorMin = new Vector2(1f, 0f);
					PortraitContainerTransform.anchorMax = new Vector2(1f, 1f);
					TextContainerTransform.pivot = Vector2.zero;
					TextContainerTransform.anchorMin = Vector2.zero;
					TextContainerTransform.anchorMax = new Vector2(0f, 1f);
				}
			}
			currentOrientation = orientation;
		}

		private void SetPosition(Dialog.Message message) {
			var t = DialogPanelTransform;
			
			// Each alignment maps to 0, 0.5 or 1 and is used for the pivot and both anchors, so X
			// and Y offset the panel from the matching edge or corner. Right with Top gives (1,
			// 1), which puts the panel's top-right corner at the parent's top-right plus (X, Y).
			float x = 0.5f;
			float y = 0.5f;

			switch (message.HorizontalAlignment) {
				case Dialog.HorizontalAlignment.Left:
					x = 0f;
					break;
				case Dialog.HorizontalAlignment.Right:
					x = 1f;
					break;
				default:
					break;
			}
			
			switch (message.VerticalAlignment) {
				case Dialog.VerticalAlignment.Top:
					y = 1f;
					break;
				case Dialog.VerticalAlignment.Bottom:
					y = 0f;
					break;
				default:
					break;
			}
			
			t.pivot = new Vector2(x, y);
			t.anchorMin = new Vector2(x, y);
			t.anchorMax = new Vector2(x, y);
			t.sizeDelta = new Vector2(message.Width, message.Height);
			t.anchoredPosition = new Vector3(message.X, message.Y);
		}

		/// <summary>
		/// Advances the shared DialogManager, always with tutorial false.
		/// </summary>
		public void Next() {
			Application.SystemServices.SystemManager.DialogManager.NextMessage();
		}
	}
}
