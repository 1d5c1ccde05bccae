// UpdateService: a small working stand-in of the software update service (WCF contract
// IUpdateProvider) that the download centre (DownloadManager, UploadManager) talks to. The real
// service cannot be had; this one serves the packages found in a folder, over the same SOAP
// (basicHttpBinding, streamed) and the same contract, compiled from the client's proxy.
//
// Start:  UpdateService.exe <packages folder> <port>      (under Mono: mono UpdateService.exe ...)
// It listens on http://127.0.0.1:<port>/UpdateProvider.svc until the process is stopped (Ctrl+C).
//
// Packages folder layout, one folder per package holding exactly the package's file:
//   <packages folder>\<Key>\<SoftwareId>\<UpdateTypeId>\<Id>_<VersionNumber>\<FileName>
//   Key = the OEM's AppCode (e.g. flgk701x); SoftwareId 1; UpdateTypeId e.g. 2001 handheld zip,
//   2002 PC app installer, 4 YC, 1002 HP2000DB, 3 database; Id = a number unique in the folder.
//   e.g. packages\flgk701x\1\2001\7_2.5.17\Handheld_2.5.17.zip
// IsLive(key) is true when <packages folder>\<Key> exists. "Newest" compares version numbers.
// PublishUpdate stores the sent file in that layout under the next free Id (its Description and
// UserId are only printed), so the next GetUpdateForLocalStore offers it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using Honeywell.TalriVan.QuickSetProLauncher.Updater;

namespace UpdateService
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class UpdateProvider : IUpdateProvider
    {
        private readonly string _root;
        private static readonly object _publishLock = new object();

        public UpdateProvider(string root)
        {
            _root = root;
        }

        public static void Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.WriteLine("usage: UpdateService.exe <packages folder> <port>");
                return;
            }
            ServiceHost host = Open(args[0], int.Parse(args[1]));
            Console.WriteLine("Update service stand-in on " + host.BaseAddresses[0] + ", packages in " + Path.GetFullPath(args[0]));
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>Starts the service on 127.0.0.1:port over the given packages folder.</summary>
        public static ServiceHost Open(string root, int port)
        {
            BasicHttpBinding binding = new BasicHttpBinding { TransferMode = TransferMode.Streamed, MaxReceivedMessageSize = int.MaxValue };
            ServiceHost host = new ServiceHost(new UpdateProvider(root), new Uri("http://127.0.0.1:" + port + "/UpdateProvider.svc"));
            host.AddServiceEndpoint(typeof(IUpdateProvider), binding, "");
            host.Open();
            return host;
        }

        public Update1 GetLatestVersion(UpdateRequest request)
        {
            return _Open(_Newest(request.Key, request.SoftwareId, request.UpdateTypeId));
        }

        public UpdateInfo GetLatestVersionInfo(UpdateRequestInfo updateRequest)
        {
            Update newest = _Newest(updateRequest.Key, updateRequest.SoftwareId, updateRequest.UpdateTypeId);
            return new UpdateInfo { SoftwareId = updateRequest.SoftwareId, UpdateTypeId = updateRequest.UpdateTypeId, VersionNumber = newest == null ? null : newest.VersionNumber };
        }

        public Update1 GetUpdate(UpdateRequest request)
        {
            return _Open(_Packages(request.Key).FirstOrDefault(u => u.Id == request.Id));
        }

        public PublishUpdateResponse PublishUpdate(Update1 request)
        {
            lock (_publishLock)
            {
                int id = _Packages(null).Select(u => u.Id).DefaultIfEmpty(0).Max() + 1;
                string folder = Path.Combine(_root, request.Key, request.SoftwareId.ToString(), request.UpdateTypeId.ToString(), id + "_" + request.VersionNumber);
                Directory.CreateDirectory(folder);
                using (FileStream file = File.Create(Path.Combine(folder, Path.GetFileName(request.FileName))))
                {
                    request.FileStream.CopyTo(file);
                }
                Console.WriteLine("Published " + folder + " (" + request.Description + ", by " + request.UserId + ")");
            }
            return new PublishUpdateResponse();
        }

        public bool IsLive(string key)
        {
            return Directory.Exists(Path.Combine(_root, key));
        }

        public Update[] GetUpdateForLocalStore(string key)
        {
            return _Packages(key).ToArray();
        }

        /// <summary>Every package of the key (of all keys when null), read from the folder layout.</summary>
        private IEnumerable<Update> _Packages(string key)
        {
            if (!Directory.Exists(_root))
                yield break;
            foreach (string keyFolder in Directory.GetDirectories(_root).Where(k => key == null || Path.GetFileName(k) == key))
                foreach (string softwareFolder in Directory.GetDirectories(keyFolder))
                    foreach (string typeFolder in Directory.GetDirectories(softwareFolder))
                        foreach (string packageFolder in Directory.GetDirectories(typeFolder))
                        {
                            string name = Path.GetFileName(packageFolder);
                            string file = Directory.GetFiles(packageFolder).FirstOrDefault();
                            if (file == null || name.IndexOf('_') < 1)
                                continue;
                            yield return new Update
                            {
                                Id = int.Parse(name.Substring(0, name.IndexOf('_'))),
                                VersionNumber = name.Substring(name.IndexOf('_') + 1),
                                Key = Path.GetFileName(keyFolder),
                                SoftwareId = int.Parse(Path.GetFileName(softwareFolder)),
                                UpdateTypeId = int.Parse(Path.GetFileName(typeFolder)),
                                FileName = Path.GetFileName(file),
                                FileSize = new FileInfo(file).Length,
                                Description = Path.GetFileName(file),
                                UserId = ""
                            };
                        }
        }

        private Update _Newest(string key, int softwareId, int updateTypeId)
        {
            return _Packages(key).Where(u => u.SoftwareId == softwareId && u.UpdateTypeId == updateTypeId)
                                 .OrderByDescending(u => { Version v; return Version.TryParse(u.VersionNumber, out v) ? v : new Version(); })
                                 .FirstOrDefault();
        }

        /// <summary>The package with its file as the streamed body; a fault when there is none.</summary>
        private Update1 _Open(Update update)
        {
            if (update == null)
                throw new FaultException("No such package.");
            string file = Path.Combine(_root, update.Key, update.SoftwareId.ToString(), update.UpdateTypeId.ToString(), update.Id + "_" + update.VersionNumber, update.FileName);
            // Read whole: Mono's service host never closes a reply's stream, which would keep the
            // package file open.
            return new Update1(update.Description, update.FileName, update.FileSize, update.Id, update.Key, update.SoftwareId, update.UpdateTypeId, update.UserId, update.VersionNumber, new MemoryStream(File.ReadAllBytes(file)));
        }
    }
}
