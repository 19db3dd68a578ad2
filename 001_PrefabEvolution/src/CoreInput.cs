/*
 * Combines several CoreInputRule checks into one input: each frame every rule is updated, and the
 * event fires with one chosen rule's scaled value only when all rules accept. Each instance lists
 * itself in the static allInputs from Awake until OnDestroy.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;

public class CoreInput : MonoBehaviour
{
	[System.Serializable]
	public class MyFloatEvent : UnityEvent <float> {}

	public CoreInputRule[] rules = new CoreInputRule[] {new CoreInputRule()};
	public int ruleValueIndex;
	public float valueMultiplier = 1;
	public MyFloatEvent callFunction;
	public static List<CoreInput> allInputs = new List<CoreInput>();
	
	public bool accepted
	{
		get
		{
			return _accepted;
		}
	}
	
	public float value
	{
		get
		{
			return _value;
		}
	}
	
	private CoreInputRule currentRule;	
	[SerializeField] private bool showRules;
	[SerializeField] private bool _accepted;
	[SerializeField] private float _value;
	
	protected virtual void Awake()
	{
		allInputs.Add(this);
	}
	
	protected virtual void OnDestroy()
	{
		allInputs.Remove(this);
	}

	public void Update()
	{
		_value = 0;
		// Starts true and any rejecting rule clears it, so the rules are combined with AND.
		_accepted = true;
		
		for(int i = 0; i < rules.Length; i++)
        {
			currentRule = rules[i];
			currentRule.Update();
			if(!currentRule.accepted)
			{
				_accepted = false;
			}
		}
		
		if(accepted)
		{
			// Keeps the chosen index inside the array, e.g. 5 with three rules becomes 2.
			ruleValueIndex = Mathf.Clamp(ruleValueIndex, 0, rules.Length - 1);
			_value = rules[ruleValueIndex].value * valueMultiplier;
			CallFunction(_value);
		}
	}
	
	protected virtual void CallFunction(float value)
	{
		callFunction.Invoke(value);
	}
}
