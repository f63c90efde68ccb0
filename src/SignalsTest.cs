/*
 * Logs four dispatches against one signal that holds an unlimited callback, a two-shot callback
 * and a one-shot callback.
 */
using UnityEngine;

public class SignalsTest : MonoBehaviour
{	
	private StationSignal testSignal1;

	void Start()
	{
		testSignal1 = new StationSignal();

		testSignal1.AddCallback(testCallback);
		testSignal1.AddCountedCallback(testTwiceCallback, 2);
		testSignal1.AddSingleCallback(testSingleCallback);
		
		Debug.Log("-- Starting Test --");

		Debug.Log("-- Dispatch --");
		// The first dispatch calls all three callbacks, the second the unlimited and two-shot
		// ones, and the third only the unlimited one; after that is removed, the fourth calls
		// nothing.
		testSignal1.Dispatch();

		Debug.Log("-- Dispatch --");
		testSignal1.Dispatch();

		Debug.Log("-- Dispatch --");
		testSignal1.Dispatch();
		
		Debug.Log("-- Removing infinite callback --");
		
		testSignal1.RemoveCallback(testCallback);
		
		Debug.Log("-- Dispatch --");
		testSignal1.Dispatch();
		
		Debug.Log("-- Test end --");
	}
	
	void testCallback()
	{
		Debug.Log("This event is called every time the signal is dispatched");
	}
	
	void testTwiceCallback()
	{
		Debug.Log("This event is called twice and then removed");
	}
	
	void testSingleCallback()
	{
		Debug.Log("This event is called only once and then remove on a signal dispatch");
	}
	
	void Update()
   {
	   
   }
}
