/*
 * Shows an integer as a row of digit sprites, one per child Image, and a minus sprite on the last
 * child. Refresh clamps the settings, splits the number into digits with GetSequenceNumbers, then
 * hides every child. It then lays out the needed children from left, right or center, sizing each
 * Image to its sprite's native size. SetNumber stores a new value and calls Refresh, and Start
 * calls Refresh once. For centered even-length numbers, MoveForCenterSort shifts this object's own
 * local x; for odd lengths it resets that x to 0.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class UISpriteNumber : MonoBehaviour {
	public enum Alignment { Left, Center, Right };

	/// <summary>
	/// Bounds Refresh clamps m_currentNumber to, so negating the value in GetSequenceNumbers stays
	/// in int range.
	/// </summary>
	public const int MAX_INT = 999999999;
	public const int MIN_INT = -999999999;

	/// <summary>
	/// Most digits shown; Refresh clamps it to 1..9 and drops extra leading digits.
	/// </summary>
	public int m_digitCount = 0;
	public int m_currentNumber = 0;
	public float m_spacing = 0f;
	/// <summary>
	/// Numbers whose absolute value is at most this use m_alertNumberSprites.
	/// </summary>
	public int alertNumber = 5;

	public Alignment m_alignment = Alignment.Center;
	public Sprite m_minusSprite;

	/// <summary>
	/// Indexed by digit value, so the list needs entries 0 through 9.
	/// </summary>
	public List<Sprite> m_numberSprites;
	public List<Sprite> m_alertNumberSprites;

	/// <summary>
	/// Reused digit buffer, most significant digit first, refilled on each Refresh.
	/// </summary>
	List<int> currentNumberList = new List<int>();

	// Use this for initialization
	void Start() {
		Refresh();
	}

	public void Refresh() {
		if (m_digitCount > 9) {
			m_digitCount = 9;
        }

		if (m_digitCount <= 0) {
			m_digitCount = 1;
		}

		// Clamping also turns int.MinValue into MIN_INT before it reaches the negation in
		// GetSequenceNumbers.
		if (m_currentNumber > MAX_INT) {
			m_currentNumber = MAX_INT;
		}

		if (m_currentNumber < MIN_INT) {
			m_currentNumber = MIN_INT;
		}

		bool minusFlag = false;
		GetSequenceNumbers(m_currentNumber, out minusFlag, ref currentNumberList);

		// Drops the most significant digits, so 12345 with m_digitCount 3 shows 345.
		while(currentNumberList.Count > m_digitCount) {
			currentNumberList.RemoveAt(0);
		}

		bool isEven = currentNumberList.Count % 2 == 0 ? true : false;

		// 전체 비활성화
		for (int i = 0; i < this.transform.childCount; i++) {
			// Hides leftovers from a longer earlier number; only the children used below are shown
			// again.
			this.transform.GetChild(i).gameObject.SetActive(false);
		}

		float currentNumberWidth = 0f;

		int centerNumberIndex = currentNumberList.Count / 2;
		// With alertNumber 5, the value 3 or -5 uses the alert sprites, and 6 uses the normal
		// ones.
		List<Sprite> spriteList = Mathf.Abs(m_currentNumber) > alertNumber ? m_numberSprites : m_alertNumberSprites;

		if (m_alignment == Alignment.Center) {
			float leftWidth = 0f, rightWidth = 0f;

			// 짝수 일 때
			if (isEven) {
				// Digit i always goes to child i, so the object needs at least as many children as
				// digits, plus one for the minus sign.
				Image centerImage = this.transform.GetChild(centerNumberIndex).GetComponent<Image>();
				centerImage.sprite = spriteList[currentNumberList[centerNumberIndex]];
				centerImage.rectTransform.pivot = new Vector2(0f, 0.5f);
				centerImage.SetNativeSize();
				centerImage.gameObject.SetActive(true);

				// 우측
				float prevWidth = 0f;
				float totWidth = m_spacing / 2f;

				centerImage.rectTransform.pivot = new Vector2(0, 0.5f);
				centerImage.rectTransform.localPosition = new Vector2(totWidth, 0f);

				// Right half, starting at the center index, uses a left pivot and steps right by
				// the previous sprite width plus m_spacing.
				for (int i = centerNumberIndex; i < currentNumberList.Count; i++) {
					Image currentImage = this.transform.GetChild(i).GetComponent<Image>();
					currentImage.sprite = spriteList[currentNumberList[i]];
					currentImage.rectTransform.pivot = new Vector2(0, 0.5f);
					currentImage.SetNativeSize();
					currentImage.gameObject.SetActive(true);

					totWidth += prevWidth + m_spacing;
					
					currentImage.rectTransform.localPosition = new Vector2(totWidth, 0f);

					prevWidth = currentImage.sprite.rect.width;

					rightWidth += currentImage.sprite.rect.width;
				}

				// 좌측
				prevWidth = centerImage.rectTransform.rect.width;
				totWidth = prevWidth + m_spacing / 2f;

				// Left half uses a right pivot and steps left, walking from the center outward.
				for (int i = centerNumberIndex - 1; i >= 0; i--) {
					Image currentImage = this.transform.GetChild(i).GetComponent<Image>();
					currentImage.sprite = spriteList[currentNumberList[i]];
					currentImage.rectTransform.pivot = new Vector2(1, 0.5f);
					currentImage.SetNativeSize();
					currentImage.gameObject.SetActive(true);

					totWidth -= prevWidth + m_spacing;
					
					currentImage.rectTransform.localPosition = new Vector2(totWidth, 0f);

					prevWidth = currentImage.sprite.rect.width;

					leftWidth += currentImage.sprite.rect.width;
				}

				// 마이너스 처리
				if (minusFlag == true) {
					// The minus sign always uses the last child, so that child must not also be
					// needed for a digit.
					Image minusImage = this.transform.GetChild(this.transform.childCount - 1).GetComponent<Image>();
					minusImage.sprite = m_minusSprite;
					minusImage.SetNativeSize();
					minusImage.gameObject.SetActive(true);

					totWidth -= prevWidth + m_spacing;

					minusImage.rectTransform.localPosition = new Vector2(totWidth, 0f);

					leftWidth += minusImage.sprite.rect.width;
				}

				// 한번 이동 시키기
				MoveForCenterSort(leftWidth, rightWidth);
			}
			// 홀수 일 때
			else {
				// An odd count has one true middle digit at index Count / 2; for 5 digits that is
				// index 2.
				Image centerImage = this.transform.GetChild(centerNumberIndex).GetComponent<Image>();
				centerImage.sprite = spriteList[currentNumberList[centerNumberIndex]];
				centerImage.rectTransform.pivot = new Vector2(1, 0.5f);
				centerImage.SetNativeSize();
				centerImage.gameObject.SetActive(true);

				float prevWidth = centerImage.rectTransform.rect.width;
				float totWidth = centerImage.rectTransform.rect.width / 2f;

				centerImage.rectTransform.pivot = new Vector2(1, 0.5f);
				centerImage.rectTransform.localPosition = new Vector2(totWidth, 0f);

				// The odd branch offsets nothing with MoveForCenterSort, which receives 0 and 0
				// and resets x to 0.
				for (int i = centerNumberIndex + 1; i < currentNumberList.Count; i++) {
					Image currentImage = this.transform.GetChild(i).GetComponent<Image>();
					currentImage.sprite = spriteList[currentNumberList[i]];
					currentImage.rectTransform.pivot = new Vector2(1, 0.5f);
					currentImage.SetNativeSize();
					currentImage.gameObject.SetActive(true);
					
					prevWidth = currentImage.sprite.rect.width;

					totWidth += prevWidth + m_spacing;
					
					currentImage.rectTransform.localPosition = new Vector2(totWidth, 0f);
				}

				prevWidth = centerImage.rectTransform.rect.width;
				totWidth = centerImage.rectTransform.rect.width / 2f;

				for (int i = centerNumberIndex - 1; i >= 0; i--) {
					Image currentImage = this.transform.GetChild(i).GetComponent<Image>();
					currentImage.sprite = spriteList[currentNumberList[i]];
					currentImage.rectTransform.pivot = new Vector2(1, 0.5f);
					currentImage.SetNativeSize();
					currentImage.gameObject.SetActive(true);

					totWidth -= prevWidth + m_spacing;
					
					currentImage.rectTransform.localPosition = new Vector2(totWidth, 0f);

					prevWidth = currentImage.sprite.rect.width;
				}

				// 마이너스 처리
				if (minusFlag == true) {
					Image minusImage = this.transform.GetChild(this.transform.childCount - 1).GetComponent<Image>();
					minusImage.sprite = m_minusSprite;
					minusImage.SetNativeSize();
					minusImage.gameObject.SetActive(true);

					totWidth -= prevWidth + m_spacing;

					minusImage.rectTransform.localPosition = new Vector2(totWidth, 0f);

					leftWidth += minusImage.sprite.rect.width;
				}

				// 한번 이동 시키기
				MoveForCenterSort(0f, 0f);
			}

		}
		else if (m_alignment == Alignment.Right) {
			// Walks from the last digit leftward; x starts at 0 and falls by each width plus
			// m_spacing.
			currentNumberWidth = 0f;

			for (int i = currentNumberList.Count - 1; i >= 0; i--) {
				Image currentImage = this.transform.GetChild(i).GetComponent<Image>();
				currentImage.sprite = spriteList[currentNumberList[i]];
				currentImage.SetNativeSize();
				currentImage.gameObject.SetActive(true);

				// Pivots are not set in this branch, so placement relies on each child's existing
				// pivot.
				currentImage.rectTransform.anchoredPosition = new Vector2(currentNumberWidth, 0f);

				currentNumberWidth -= currentImage.rectTransform.rect.width + m_spacing;
			}

			// 마이너스 처리
			if (minusFlag == true) {
				// Placed at the running x left of the first digit.
				Image minusImage = this.transform.GetChild(this.transform.childCount - 1).GetComponent<Image>();
				minusImage.sprite = m_minusSprite;
				minusImage.SetNativeSize();
				minusImage.gameObject.SetActive(true);

				minusImage.rectTransform.anchoredPosition = new Vector2(currentNumberWidth, 0f);
			}
		}
		else if (m_alignment == Alignment.Left) {
			currentNumberWidth = 0f;

			// 마이너스 처리
			if (minusFlag == true) {
				// The minus sign comes first at x 0, and the digits follow to its right.
				Image minusImage = this.transform.GetChild(this.transform.childCount - 1).GetComponent<Image>();
				minusImage.sprite = m_minusSprite;
				minusImage.SetNativeSize();
				minusImage.gameObject.SetActive(true);

				minusImage.rectTransform.anchoredPosition = new Vector2(currentNumberWidth, 0f);

				currentNumberWidth += minusImage.rectTransform.rect.width + m_spacing;
			}

			for (int i = 0; i < currentNumberList.Count; i++) {
				Image currentImage = this.transform.GetChild(i).GetComponent<Image>();
				currentImage.sprite = spriteList[currentNumberList[i]];
				currentImage.SetNativeSize();
				currentImage.gameObject.SetActive(true);

				currentImage.rectTransform.anchoredPosition = new Vector2(currentNumberWidth, 0f);

				currentNumberWidth += currentImage.rectTransform.rect.width + m_spacing;
			}
		}
	}

	/// <summary>
	/// Shifts this object by the imbalance between the left and right widths. With left 30 and
	/// right 50, the center is 40 and the move is -10. With left 50 and right 30, the move is +10.
	/// Equal widths give 0.
	/// </summary>
	void MoveForCenterSort(float leftNumberWidth, float rightNumberWidth) {
		float numberWidth = leftNumberWidth + rightNumberWidth;
		float centerValue = numberWidth / 2f;

		float resultMoveValue = 0f;

		if (leftNumberWidth < centerValue) {
			resultMoveValue = leftNumberWidth - centerValue;
		}
		else {
			resultMoveValue = centerValue - rightNumberWidth;
		}

		// Only x changes; y and z keep their current values.
		this.transform.localPosition = new Vector3(resultMoveValue, this.transform.localPosition.y, this.transform.localPosition.z);
	}

	public void SetNumber(int newNumber) {
		m_currentNumber = newNumber;

		Refresh();
	}

	/// <summary>
	/// Counts decimal digits from the string form, ignoring the sign: 305 gives 3, and -123 gives 4
	/// - 1 = 3.
	/// </summary>
	public static int GetSequenceOfNumber(int num) {
		if (num >= 0) {
			return num.ToString().Length;
		}
		else {
			return (num.ToString().Length - 1);
		}
	}

	/// <summary>
	/// Fills list with the digits of num, most significant first, and reports the sign through
	/// isMinus; the caller's list is cleared first.
	/// </summary>
	public static void GetSequenceNumbers(int num, out bool isMinus, ref List<int> list) {
		list.Clear();

		// 초기화
		isMinus = false;

		// 만약 num이 0이면 바로 0을 리턴
		if (num == 0) {
			list.Add(0);
		}
		else {
			// 만약 num이 음수라면
			if (num < 0) {
				isMinus = true;

				// After this, num is positive, so only digits are extracted; Refresh's clamp keeps
				// this from overflowing.
				num *= -1;
			}

			int digitCount = GetSequenceOfNumber(num);

			int multiVal = 0;
			int resultVal = 0;

			// Peels digits by descending powers of ten. For 305, 305/100 = 3 leaves 5, then 5/10 =
			// 0 leaves 5, then 5/1 = 5, giving [3,0,5].
			for (int i = digitCount; i >= 1; i--) {
				multiVal = FloatToInt(Mathf.Pow(10, i - 1));

				resultVal = num / multiVal;

				// 현재 숫자 넣기
				list.Add(resultVal);

				num = num - (multiVal * resultVal);
			}
		}
	}

	/// <summary>
	/// Truncates toward zero: 2.7 gives 2 and -2.7 gives -2.
	/// </summary>
	public static int FloatToInt(float val) {
		if (val >= 0) {
			return Mathf.FloorToInt(val);
		}
		else {
			return Mathf.CeilToInt(val);
		}
	}
}
