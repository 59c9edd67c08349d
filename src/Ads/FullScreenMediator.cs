/*
 * Groups full-screen ad services so that callers can treat them as one. Call AddService for each
 * service, then Initialise, which inits each one with its googleId, then AssignEvents, which hooks
 * the same opened and closed handlers to every service. SelectService then picks at random among
 * the services that are available at that moment.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Ads
{
	public class FullscreenAdMediator
	{

		private List<FullScreenService> services = new List<FullScreenService>();

		public void AddService(FullScreenService service)
		{
			services.Add(service);
		}

		public bool IsAvailable()
		{
			for (int i = 0; i < services.Count; i++)
			{
				if (services[i].service.IsAvailable())
					return true;
			}
			return false;
		}

		public void Initialise()
		{
			for (int i = 0; i < services.Count; i++)
			{
				// Only services added before this call are initialised; appleId is stored but not
				// read here.
				services[i].service.Init(services[i].googleId);
			}
		}

		public void AssignEvents(Notification onOpened, Notification onClosed)
		{
			for (int i = 0; i < services.Count; i++)
			{
				// Calling AssignEvents again subscribes the handlers a second time, so each event
				// would fire them twice.
				services[i].service.OnAdOpened += onOpened;
				services[i].service.OnAdClosed += onClosed;
			}
		}

		public IFullScreenAd SelectService()
		{
			var available = new List<IFullScreenAd>();
			for (int i = 0; i < services.Count; i++)
			{
				if (services[i].service.IsAvailable())
					available.Add(services[i].service);
			}
			if (available.Count == 0) return null;
			// The int overload of Random.Range excludes its upper bound, so with 3 available
			// services it returns index 0, 1 or 2 with equal odds.
			return available[UnityEngine.Random.Range(0, available.Count)];
		}
	}

	public struct FullScreenService
	{
		public IFullScreenAd service;
		public string googleId;
		public string appleId;

		public FullScreenService(IFullScreenAd service, string googleId, string appleId)
		{
			this.service = service;
			this.googleId = googleId;
			this.appleId = appleId;
		}
	}
}
