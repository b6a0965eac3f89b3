/*
 * Declares what a manager of BaseController objects must provide: lookup and creation by integer
 * id, destruction, a StorageClass name, and persistence through Save, Close and an
 * IEnumerator-returning Load that Unity can run as a coroutine.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Sugar.Services;
using System.Collections;
using Sugar.Common;
using Sugar.WorldObjects;
using Message = System.String;

namespace Sugar
{
	public interface BaseControllerManager
	{
		String StorageClass { get; }
		BaseController Find( int id );
		BaseController Create( int id );
		void Destroy( BaseController controller );
		IEnumerator Load();
		void Save();
		void Close();
	}
}
