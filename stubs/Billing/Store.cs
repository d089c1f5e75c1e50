// Stand-in for the app store's in-app billing: every purchase answers unpaid unless a test marked that product paid.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Billing
{
	public static class Store
	{
		static readonly HashSet<string> paid = new HashSet<string>();

		static Store()
		{
			Engine.Resetting += paid.Clear;
		}

		/// <summary>Answers at once: true only for products MarkPaid was called with.</summary>
		public static void Purchase(string pProductId, Action<bool> pOnResult)
		{
			bool isPaid = paid.Contains(pProductId);
			Engine.Report("purchase: " + pProductId + " -> " + (isPaid ? "paid" : "unpaid"));
			if (pOnResult != null)
			{
				pOnResult(isPaid);
			}
		}

		/// <summary>Test hook: the next purchases of this product are paid.</summary>
		public static void MarkPaid(string pProductId)
		{
			paid.Add(pProductId);
		}
	}
}
