/*
 * Queues WWW GET requests and runs them one at a time from Update. FetchRequest walks the list
 * round-robin from nextItem and skips entries whose requestTime has reached zero. Each start
 * lowers requestTime by one, so it works as an attempt budget. A successful request is removed
 * after its callback, while a failed one stays queued and gets a null WWW in its callback.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using TeltaNix.Utils;

namespace TeltaNix.Http
{
	public class WWWManager : Singleton<WWWManager>
	{
		private int nextItem;
		private bool requesting;
		private List<WWWRequest> requests = new List<WWWRequest>();
		private void Update()
		{
			if (requests.Count > 0 && !requesting)
			{
				WWWRequest request = FetchRequest();
				if (request != null)
				{
					// For example, a requestTime of 3 allows three attempts. After a third failure
					// the entry stays in the list but is never fetched again.
					request.requestTime--;
					StartCoroutine(WWWRequest(request));
				}
			}
		}
		
		private WWWRequest FetchRequest()
		{
			for (int i = 0; i < requests.Count; i++)
			{
				if (nextItem >= requests.Count)
				{
					nextItem = 0;
				}
				WWWRequest request = requests[nextItem];
				if (request.requestTime > 0)
				{
					nextItem++;
					return request;
				}
				nextItem++;
			}
			return null;
		}
		
		private IEnumerator WWWRequest(WWWRequest request)
		{
			// While set, this flag keeps Update from starting another request until this coroutine
			// finishes.
			requesting = true;
			WWW www = new WWW(request.url);
			yield return www;
			if (www.isDone && www.error == null)
			{
				if (request.response != null)
				{
					request.response.OnWWWResponse(request, www);
				}
				RemoveRequest(request);
			}
			else
			{
				Debug.LogError("[WWWManager.WWWRequest] Error Request, " + request.url + ", " +www.isDone);
				if (request.response != null)
				{
					request.response.OnWWWResponse(request, null);
				}
			}
			requesting = false;
		}
		
		private void RemoveRequest(WWWRequest request)
		{
			requests.Remove(request);
		}
		
		public void AddRequest(WWWRequest request)
		{
			requests.Add(request);
		}
	}
}
