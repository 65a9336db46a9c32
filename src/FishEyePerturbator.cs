/*
 * Makes the fisheye effect wobble. Two angles advance at changeX and changeY radians per second,
 * and the strength on each axis swings by plus or minus its variation around strength.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

[RequireComponent(typeof(Fisheye))]
public class FishEyePerturbator : MonoBehaviour
{

  private Fisheye fishEye;
  public float strength = 1.0f;
  private float angleX;
  private float angleY;

  [SerializeField]
  private float variationX = .2f;

  [SerializeField]
  private float variationY = .2f;

  [SerializeField]
  private float changeX = .2f;

  [SerializeField]
  private float changeY = .1f;

  void Start()
  {
    fishEye = GetComponent<Fisheye>();
  }

  void Update()
  {

    angleX += changeX * Time.deltaTime;
    angleY += changeY * Time.deltaTime;

    // With strength 1.5 and variationX 0.2, strengthX ranges from 1.2 to 1.8.
    fishEye.strengthX = strength * (Mathf.Sin(angleX) * variationX + 1);
    fishEye.strengthY = strength * (Mathf.Sin(angleY) * variationY + 1);
  }
}
