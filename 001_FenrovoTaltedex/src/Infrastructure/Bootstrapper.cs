/*
 * Builds the application's dependency-injection container once per process and exposes it through
 * a lazily created singleton. The constructor creates the container and hands it to
 * DependencyProvider. Setup must then run to add the log listeners, let each runtime module
 * configure the container, and apply the culture from the local settings. The view properties
 * resolve from that container, so they depend on Setup having run. Dispose releases the container
 * for good.
 */
#region Using

using System;
using System.Collections.Generic;
using System.Globalization;

using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.ComponentModel.IoC;
using Fenrovo.CompactFramework.Funq;
using Fenrovo.CompactFramework.Logging;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Presenters;
using Fenrovo.Taltedex.Business;
using M = Fenrovo.Taltedex.Business.Model;

#endregion
#region Class Bootstrapper

namespace Fenrovo.Taltedex.Infrastructure
{
  public class Bootstrapper : IDisposable
  {
    #region Construction

    private Bootstrapper()
    {
      _container = new Container();
      DependencyProvider.SetDependencyResolver(_container);
    }

    #endregion
    #region Singleton instance

    private static readonly object _lockObject = new object();
    private Container _container;

    private static Bootstrapper _instance;

    public static Bootstrapper Instance
    {
      get
      {
        // The outer check skips the lock once the instance exists. The inner check stops a thread
        // that passed the outer check while another was constructing from creating a second
        // instance.
        if (_instance == null)
        {
          lock (_lockObject)
          {
            if (_instance == null)
            {
              _instance = new Bootstrapper();
            }
          }
        }
        return _instance;
      }
    }

    #endregion
    #region Presentation

    public IMainView MainView
    {
      get { return _container.Resolve<IMainView>(); }
    }

    public Presenters.Configuration.IImportSyncConfigView ImportSyncConfigView
    {
      get { return _container.Resolve<Presenters.Configuration.IImportSyncConfigView>(); }
    }

    #endregion
    #region Startup

    public void Setup()
    {
      // Konfigurieren des Loggings
      LogManager.AddListener(new ConsoleLogListener());
      LogManager.AddListener(new Business.Common.ErrorLogListener());

      // Dependency-Injection Funqlets bereitstellen
      // und in den Container konfigurieren
      foreach (IFunqlet funqlet in GetRuntimeModules())
      {
        // Modules configure the container in the order GetRuntimeModules yields them: business,
        // then presenters, then UI.
        funqlet.Configure(_container);
      }

      // Lokale Einstellungen und Ländereinstellungen
      Business.Common.ApplicationContext.Current.LoadLocalSettings();
      // LoadLocalSettings has to run first, because the LCID is read from the settings it loads.
      // The culture then becomes the default for threads that do not set their own.
      CultureInfo cultureInfo = new CultureInfo(Business.Common.LocalSettings.Instance.LCID);
      CultureInfo.DefaultThreadCurrentUICulture = cultureInfo;
      CultureInfo.DefaultThreadCurrentCulture = cultureInfo;
    }

    private IEnumerable<IFunqlet> GetRuntimeModules()
    {
      // Business
      yield return Singleton<BusinessRuntimeModule>.Instance;

      // Presentation
      yield return Singleton<PresentersRuntimeModule>.Instance;

      // UIModule:
      yield return Singleton<UIRuntimeModule>.Instance;
    }

    #endregion
    #region IDisposable implementation

    public void Dispose()
    {
      // Nulling the field makes a repeated Dispose do nothing. After it, MainView and
      // ImportSyncConfigView have no container to resolve from.
      if (_container != null)
      {
        _container.Dispose();
        _container = null;
      }
    }

    #endregion
  }

  #endregion
}
