using UnityEngine;

/// <summary>
/// One feature ad: its image packed into a texture, the app it shows, and its chance of being picked.
/// </summary>
public class NADSItem {
	public Texture texture;
	public Rect rect;
	public string app;
	public string app_id;
	public string image_url;
	public string click_url;
	public int chance;
}
