using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This class will make decreasing the image of the "Continue" button over 10 seconds.
/// When it is done the player cannot "Continue" sesssion from after that moment.
/// </summary>
public class ContinuePlayingButtonView : MonoBehaviour {

	public Transform gameOverGroup;
	private Image image;
	[SerializeField] private bool timeIsDone;

	void Awake () {
		if (!image) {
			image = GetComponent<Image>();
		}
	}

	void OnEnable() {
		if(image)
		{
			image.fillAmount = 1;
			timeIsDone = false;
		}else
			print("No image found.");
	}

	void Update () {
        if (!timeIsDone) {
			if (image.fillAmount > 0) {
				// Fill drops by 1 every 10 seconds, so a full button empties in 10 seconds.
				GetComponent <Image>().fillAmount -= Time.deltaTime / 10;
			} else {
                timeIsDone = true;
				// Without gameOverGroup the countdown just stops, and the panel stays visible.
				if(gameOverGroup)
				{
				gameOverGroup.gameObject.SetActive(true);
				transform.parent.parent.gameObject.SetActive(false);
				}
			}
		}
	}
}
