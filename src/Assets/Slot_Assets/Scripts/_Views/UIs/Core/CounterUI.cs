/*
 * Builds and animates a row of digit objects that shows an integer as a fixed part, a dot and a
 * decimal part of at least two digits. SetValue destroys every child and instantiates one
 * CounterNumber prefab per digit plus one CounterDot. It centres the row on this object and
 * subscribes to each digit's round-finished signal. Animate rolls only the last digit forward;
 * each finished round carries one step into the digit to its left through OnNumberRoundFinished,
 * and a carry out of the leftmost digit prepends a new digit. SetValue must run before Animate,
 * RandomSpin or the carry handlers, since they read the lists it creates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Enums;
using Assets.Scripts.Helpers;
using Assets.Slot_Assets.Scripts.Mechanics;
using UniExtensions;
using UnityEngine;
using strange.extensions.mediation.impl;

namespace Assets.Slot_Assets.Scripts._Views.UIs.Core
{
  public class CounterUI : View
  {
    /// <summary>
    /// Horizontal world-space step for one digit; the dot uses the narrower DotSize, and both feed
    /// the row width kept in _numberWidths.
    /// </summary>
    private const Single NumberSize = 0.25f;
    private const Single DotSize = 0.091f;

    /// <summary>
    /// Time passed, minus one, to the last digit's AnimateSteps in Animate; it can be set only from
    /// within this assembly.
    /// </summary>
    public Int32 Duration { get; internal set; }
    public GameObject CounterNumber;
    public GameObject CounterDot;
    public JackpotTypeEnum JackpotType;

    private Int32 _fixedValue;
    private Int32[] _fixedValueDigits;
    private Int32 _decimalValue;
    private Int32[] _decimalValueDigits;
    /// <summary>
    /// _numbers holds every child in display order, dot included; _numbersOnly holds digits only,
    /// so a digit's Index equals its place there; _numberWidths runs parallel to _numbers.
    /// </summary>
    private List<GameObject> _numbers;
    private List<GameObject> _numbersOnly;
    private List<Single> _numberWidths;
    private Single _startPositionX;
    private Single _startPositionY;
    private Single _labelWidth;
    private Boolean _animationIsInProgress;
    /// <summary>
    /// Last value shown or animated to; Animate compares the target against it to choose between
    /// rolling up and rebuilding.
    /// </summary>
    private Int32 _currentValue;

    protected override void Start()
    {
      base.Start();
    }

    private void LateUpdate()
    {
    }

    public void SetValue(Int32 jackpotValue)
    {
      // Clears the previous row so that repeated calls don't stack digits.
      var children = gameObject.transform.Children();
      if (children != null && children.Length > 0)
      {
        foreach (var item in children)
        {
          Destroy(item.gameObject);
        }
      }

      _currentValue = jackpotValue;

      CSharpHelper.SplitFloatToTwoInts(jackpotValue, out _fixedValue, out _decimalValue);
      _fixedValueDigits = CSharpHelper.GetDigitsFromInteger(_fixedValue);
      _decimalValueDigits = CSharpHelper.GetDigitsFromInteger(_decimalValue);

      // Pads a one-digit decimal part with a leading zero, so 5 is shown as 05.
      if (_decimalValueDigits.Length == 1)
      {
        _decimalValueDigits = new [] { 0, _decimalValueDigits[0] };
      }

      var fixedValueLength = _fixedValueDigits.Length;
      var decimalValueLength = _decimalValueDigits.Length;

      _numbers = new List<GameObject>();
      _numbersOnly = new List<GameObject>();
      _numberWidths = new List<Single>();

      for (var i = 0; i < fixedValueLength; i++)
      {
        var counterNumber = Instantiate(CounterNumber);
        var counterNumberComponent = counterNumber.GetComponent<CounterNumber>();

        if (counterNumberComponent != null)
        {
          counterNumberComponent.Initialize();
          counterNumberComponent.CounterNumberAnimationRoundFinishedSignal.AddListener(OnNumberRoundFinished);
        }

        var mesh = counterNumber.GetComponent<MeshFilter>().mesh;
        counterNumber.transform.parent = gameObject.transform;
        _numbers.Add(counterNumber);
        _numbersOnly.Add(counterNumber);
        _numberWidths.Add(NumberSize);
      }

      var dot = Instantiate(CounterDot);
      dot.transform.parent = gameObject.transform;
      dot.name = "Dot";
      _numbers.Add(dot);
      _numberWidths.Add(DotSize);

      // With no decimal digits, two digits are still created so the row keeps two places after the
      // dot; the loop below gives them no value.
      if (decimalValueLength > 0)
      {
        for (var i = 0; i < decimalValueLength; i++)
        {
          var counterNumber = Instantiate(CounterNumber);
          var counterNumberComponent = counterNumber.GetComponent<CounterNumber>();

          if (counterNumberComponent != null)
          {
            counterNumberComponent.Initialize();
            counterNumberComponent.CounterNumberAnimationRoundFinishedSignal.AddListener(OnNumberRoundFinished);
          }

          counterNumber.transform.parent = gameObject.transform;
          _numbers.Add(counterNumber);
          _numbersOnly.Add(counterNumber);
          _numberWidths.Add(NumberSize);
        }
      }
      else
      {
        var counterNumber = Instantiate(CounterNumber);
        var counterNumberComponent = counterNumber.GetComponent<CounterNumber>();

        if (counterNumberComponent != null)
        {
          counterNumberComponent.Initialize();
          counterNumberComponent.CounterNumberAnimationRoundFinishedSignal.AddListener(OnNumberRoundFinished);
        }

        counterNumber.transform.parent = gameObject.transform;
        _numbers.Add(counterNumber);
        _numbersOnly.Add(counterNumber);
        _numberWidths.Add(NumberSize);

        counterNumber = Instantiate(CounterNumber);
        counterNumberComponent = counterNumber.GetComponent<CounterNumber>();

        if (counterNumberComponent != null)
        {
          counterNumberComponent.Initialize();
          counterNumberComponent.CounterNumberAnimationRoundFinishedSignal.AddListener(OnNumberRoundFinished);
        }

        counterNumber.transform.parent = gameObject.transform;
        _numbers.Add(counterNumber);
        _numbersOnly.Add(counterNumber);
        _numberWidths.Add(NumberSize);
      }

      _labelWidth = _numberWidths.Select(item => item).Sum();
      // Centres the row by starting half the summed width left of this object. Example: three
      // fixed and two decimal digits give 3*0.25+0.091+2*0.25 = 1.341, so the first digit sits
      // 0.6705 left of centre.
      _startPositionX = gameObject.transform.position.x - _labelWidth / 2;
      _startPositionY = gameObject.transform.position.y;

      for (var i = 0; i < _numbers.Count; i++)
      {
        if (i < _fixedValueDigits.Length)
        {
          _numbers[i].transform.position = new Vector3(_startPositionX + i * NumberSize, 
                                                       _startPositionY, 
                                                       _numbers[i].transform.position.z);

          _numbers[i].GetComponent<CounterNumber>().Index = i;
        }
        else if (i == _fixedValueDigits.Length)
        {
          // The dot moves left by half the width difference, (0.25-0.091)/2 = 0.0795, to centre it
          // in its narrower slot.
          _numbers[i].transform.position = new Vector3(_startPositionX + i * NumberSize - (NumberSize - DotSize) / 2, 
                                                       _startPositionY, 
                                                       _numbers[i].transform.position.z);
        }
        else
        {
          // Digits after the dot move left by the full difference of 0.159. In the example the
          // first decimal digit lands at start+0.841, which is 0.75 for three digits plus the
          // dot's 0.091. Index i-1 skips the dot, so it matches the digit's place in _numbersOnly.
          _numbers[i].transform.position = new Vector3(_startPositionX + i * NumberSize - (NumberSize - DotSize), 
                                                       _startPositionY, _numbers[i].transform.position.z);
          
          _numbers[i].GetComponent<CounterNumber>().Index = i - 1;
        }

        if (i < _fixedValueDigits.Length)
        {
          _numbers[i].GetComponent<CounterNumber>().SetNumber(_fixedValueDigits[i]);
        }
        else if (i > _fixedValueDigits.Length)
        {
          _numbers[i].GetComponent<CounterNumber>().SetNumber(_decimalValueDigits[i - _fixedValueDigits.Length - 1]);
        }
      }

      // FadeLabels must sit on the same object; it is initialised only after the new children
      // exist.
      GetComponent<FadeLabels>().Initialize();
    }

    /// <summary>
    /// Digits are recomputed for the target first because PositionNumbers, reached through the
    /// carry handlers, uses _fixedValueDigits to find the dot. A higher target rolls only the last
    /// entry of _numbers, the last decimal digit, by the difference. A lower target rebuilds the
    /// row and stops the fade; an equal one changes nothing.
    /// </summary>
    public void Animate(Int32 destinationValue)
    {
      CSharpHelper.SplitFloatToTwoInts(destinationValue, out _fixedValue, out _decimalValue);
      _fixedValueDigits = CSharpHelper.GetDigitsFromInteger(_fixedValue);
      _decimalValueDigits = CSharpHelper.GetDigitsFromInteger(_decimalValue);

      if (_decimalValueDigits.Length == 1)
      {
        _decimalValueDigits = new[] { 0, _decimalValueDigits[0] };
      }

      if (destinationValue > _currentValue)
      {
        var diff = destinationValue - _currentValue;
        _numbers[_numbers.Count - 1].GetComponent<CounterNumber>().AnimateSteps(diff, Duration - 1, true);
        _currentValue = destinationValue;
      }

      if (destinationValue < _currentValue)
      {
        SetValue(destinationValue);
        StopFade();
      }
    }

    public void RandomSpin()
    {
      StartFade();
      foreach (var item in _numbersOnly)
      {
        // Unity's integer Random.Range excludes its upper bound, so each digit is asked to spin 9.
        item.GetComponent<CounterNumber>().Spin(UnityEngine.Random.Range(9,10));
      }
    }

    /// <summary>
    /// index is the finishing digit's place in _numbersOnly. At the leftmost digit, a round going
    /// up prepends a digit and a round going down removes the leading one. Otherwise the digit to
    /// the left takes one step, over 0.5 going up and 0.2 going down, with StartStopping set.
    /// </summary>
    private void OnNumberRoundFinished(Int32 index, Boolean up)
    {
      if (index == 0 && up)
      {        
        AddNumber();
        return;
      }

      if (index == 0 && !up)
      {
        RemoveNumber();
        return;
      }

      _numbersOnly[index - 1].GetComponent<CounterNumber>().StartStopping = true;
      _numbersOnly[index - 1].GetComponent<CounterNumber>().AnimateSteps(1, up ? 0.5f : 0.2f, up);
    }

    /// <summary>
    /// Prepends a new digit set to 1 to all three lists together, so they stay aligned, and then
    /// lays out the row again.
    /// </summary>
    private void AddNumber()
    {
      var counterNumber = Instantiate(CounterNumber);
      var counterNumberComponent = counterNumber.GetComponent<CounterNumber>();
      
      if (counterNumberComponent != null)
      {
        counterNumberComponent.Initialize();
        counterNumberComponent.CounterNumberAnimationRoundFinishedSignal.AddListener(OnNumberRoundFinished);
        counterNumberComponent.SetNumber(1);
      }

      var totalList = new List<GameObject>();
      counterNumber.transform.parent = gameObject.transform;
      totalList.Add(counterNumber);

      totalList.AddRange(_numbers);

      _numbers = totalList;

      totalList = new List<GameObject>();

      totalList.Add(counterNumber);
      totalList.AddRange(_numbersOnly);

      _numbersOnly = totalList;

      var listNumberWidths = new List<Single>();
      listNumberWidths.Add(NumberSize);
      listNumberWidths.AddRange(_numberWidths);
      _numberWidths = listNumberWidths;

      PositionNumbers();
    }

    private void RemoveNumber()
    {
      // Removes the leading entry from all three lists at once, keeping them aligned, before
      // destroying its object.
      var go = _numbers[0];
      _numbers.RemoveAt(0);
      _numbersOnly.RemoveAt(0);
      _numberWidths.RemoveAt(0);
      Destroy(go);

      PositionNumbers();
    }

    /// <summary>
    /// Same layout as in SetValue but without setting digit values; it relies on _fixedValueDigits
    /// already matching the digit count, and it reassigns every Index after a prepend or removal.
    /// </summary>
    private void PositionNumbers()
    {
      _labelWidth = _numberWidths.Select(item => item).Sum();
      _startPositionX = gameObject.transform.position.x - _labelWidth/2;
      _startPositionY = gameObject.transform.position.y;

      for (var i = 0; i < _numbers.Count; i++)
      {
        if (i < _fixedValueDigits.Length)
        {
          _numbers[i].transform.position = new Vector3(_startPositionX + i * NumberSize,
                                                       _startPositionY,
                                                       _numbers[i].transform.position.z);

          _numbers[i].GetComponent<CounterNumber>().Index = i;
        }
        else if (i == _fixedValueDigits.Length)
        {
          _numbers[i].transform.position = new Vector3(_startPositionX + i * NumberSize - (NumberSize - DotSize) / 2,
                                                       _startPositionY,
                                                       _numbers[i].transform.position.z);
        }
        else
        {
          _numbers[i].transform.position = new Vector3(_startPositionX + i * NumberSize - (NumberSize - DotSize),
                                                       _startPositionY,
                                                       _numbers[i].transform.position.z);

          _numbers[i].GetComponent<CounterNumber>().Index = i- 1;
        }
      }
    }

    /// <summary>
    /// The fade itself runs in the FadeLabels component; RandomSpin starts it and a downward
    /// Animate stops it.
    /// </summary>
    public void StartFade()
    {
      Debug.Log("start fade");
      GetComponent<FadeLabels>().StartFade();
    }

    public void StopFade()
    {
      GetComponent<FadeLabels>().StopFade();
    }
  }
}
