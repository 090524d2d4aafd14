/*
 * On a tap, fills a shared info panel with this object's localized title and description, its
 * image and its link, then shows the panel. A release farther than 5% of the screen width from the
 * press counts as a drag and is ignored.
 */
using UnityEngine;
using UnityEngine.UI;

public class InfoPanelManager : MonoBehaviour {

	public int panelId;
	public GameObject infoPanel;
	public ReadMoreButton rmbtn;
	public Sprite image;
	public string description;
	public string paneltitle;
	public string openurl;
	public Text title;
	public Text desc;
	public Image img;


	void OnMouseDown() {
		savedMousePos = Input.mousePosition;
	}

	Vector3 savedMousePos;
	void OnMouseUp() {
		if ((Input.mousePosition-savedMousePos).magnitude>Screen.width*0.05f) {
			return;
		}
		// An already open panel keeps its current contents.
		if (infoPanel.activeSelf)
			return;
		title.text = FindObjectOfType<UniMulti>().getString(paneltitle);
		desc.text = FindObjectOfType<UniMulti>().getString(description);
		img.sprite = image;
		rmbtn.openurl = openurl;
		infoPanel.SetActive(true);
	}
}
