/*
 * Recycles a vertical column of background parts as the camera moves, so a few pieces keep
 * covering the view. ParallaxLayerParts is treated as a ring ordered from top to bottom, with the
 * first entry starting as the top part and the last as the bottom part. Update acts only after the
 * camera has moved past the trigger offset since the last check; SwipParallaxLayerPart then moves
 * the far end part to the other end and advances the ring pointers.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ParallaxLayerManager : MonoBehaviour {

    public float _TRANSPOSITION_TRIGGERING_Y_OFFSET = 20;
    public float _TRANSPOSITION_TRIGGERING_Y_OFFSET_MINUS = 20;

    public float PartsOverlapSize; //In worldspace

    public List<GameObject> ParallaxLayerParts = new List<GameObject>();

    public List<GameObject> MusicGroups;

    private float _toppart_backup;

	private GameObject _topPart;

	private GameObject _bottomPart;

	private Vector3 _backUpCameraPos;

	/// <summary>
	/// Waits until the end of the first frame before picking the end parts and recording the camera
	/// position and the top part's local height. Until then _topPart is null and Update returns
	/// early.
	/// </summary>
	IEnumerator Start()
	{
		yield return new WaitForEndOfFrame();
		
      _topPart = ParallaxLayerParts[0];
      _bottomPart = ParallaxLayerParts[ParallaxLayerParts.Count - 1];

      _backUpCameraPos = Camera.main.transform.position;

        _toppart_backup = _topPart.transform.localPosition.y;
	}

	void Update ()
	{
		if(_topPart == null)
		{
			return;
		}

        if (Mathf.Abs(_backUpCameraPos.y - Camera.main.transform.position.y) > _TRANSPOSITION_TRIGGERING_Y_OFFSET)
		{
			_backUpCameraPos = Camera.main.transform.position;

            // Edges are found as the centre plus or minus half the renderer height, so every part
            // used here, including any MusicGroups instance, needs a Renderer on its root.
            if ((_topPart.transform.position.y - _topPart.GetComponent<Renderer>().bounds.size.y / 2) > _TRANSPOSITION_TRIGGERING_Y_OFFSET + Camera.main.transform.position.y)
			{
                SwipParallaxLayerPart(isDown: false);
			}


            if ((_bottomPart.transform.position.y + _bottomPart.GetComponent<Renderer>().bounds.size.y / 2) < Camera.main.transform.position.y - _TRANSPOSITION_TRIGGERING_Y_OFFSET_MINUS)
			{
                SwipParallaxLayerPart(isDown: true);
			}
		}
	}

   
    // Перемещение настройки
	void SwipParallaxLayerPart(bool isDown)
	{
		if(isDown == false)
		{
			float xPositionOffset = 0;

            float yPositionOffset;

            // Places the top part directly under the bottom one, overlapping by PartsOverlapSize:
            // bottom centre 0, both heights 10 and overlap 1 give y = 0 - 5 - 5 + 1 = -9.
            yPositionOffset = _bottomPart.transform.position.y - _bottomPart.GetComponent<Renderer>().bounds.size.y / 2 - _topPart.GetComponent<Renderer>().bounds.size.y / 2 + PartsOverlapSize;

            // Random.Range with int arguments excludes the upper bound, so only 6 to 9 pass and
            // the part is mirrored about y four times in ten.
            if (Random.Range(0, 10) > 5 && MusicGroups.Count == 0)
            {
                _topPart.transform.Rotate(0, 180, 0);
            }

            _topPart.transform.position = new Vector3(_bottomPart.transform.position.x + xPositionOffset, yPositionOffset, _bottomPart.transform.position.z);

			_bottomPart = _topPart;

			int nextIndex = ParallaxLayerParts.IndexOf(_topPart) + 1;
			if(nextIndex > (ParallaxLayerParts.Count - 1))
			{
				nextIndex = 0;
			}

			_topPart = ParallaxLayerParts[nextIndex];

            if (MusicGroups.Count != 0)
            {
                // The new top is replaced only when its local height differs from the one recorded
                // at the last swap. The replacement takes the old part's world position and its
                // local height becomes the new recorded value.
                if (_toppart_backup != _topPart.transform.localPosition.y)
                {
                    GameObject musicGroup = Instantiate(MusicGroups[Random.Range(0, MusicGroups.Count)]);

                    Vector3 parent_obj_pos = ParallaxLayerParts[nextIndex].transform.position;

                    Destroy(ParallaxLayerParts[nextIndex]);

                    ParallaxLayerParts[nextIndex] = musicGroup;
                    ParallaxLayerParts[nextIndex].transform.parent = this.gameObject.transform;
                    ParallaxLayerParts[nextIndex].transform.position = parent_obj_pos;

                    _topPart = ParallaxLayerParts[nextIndex];
                    _toppart_backup = _topPart.transform.localPosition.y;
                }
            }
		}
		else
		{
			float xPositionOffset = 0;

			float yPositionOffset;

			yPositionOffset = _topPart.transform.position.y + _topPart.GetComponent<Renderer>().bounds.size.y / 2 + _bottomPart.GetComponent<Renderer>().bounds.size.y / 2 - PartsOverlapSize;


			if (Random.Range(0, 10) > 5 && MusicGroups.Count == 0)
			{
				_bottomPart.transform.Rotate(0,180,0);
			}
          
            _bottomPart.transform.position = new Vector3(_topPart.transform.position.x + xPositionOffset, yPositionOffset, _topPart.transform.position.z);

            _topPart = _bottomPart;

			// Steps backwards through the ring, wrapping from the first entry to the last.
			int previusIndex = ParallaxLayerParts.IndexOf(_bottomPart) - 1;
			if(previusIndex < 0)
			{
				previusIndex = ParallaxLayerParts.Count - 1;
			}

			_bottomPart = ParallaxLayerParts[previusIndex];
		}
	}
}
