/*
 * The client certificate of the verification connection: a PKCS#12 (.pfx) file kept under
 * Resources (as a binary TextAsset, e.g. Resources/Certificates/cert.pfx.bytes for the path
 * "Certificates/cert.pfx"), opened with its password.
 */
using System.Security.Cryptography.X509Certificates;
using UnityEngine;

namespace GALMEZA.Billing.Verification
{
    public class ResourcesCertificateStorage
    {
        private readonly string _resourcePath;
        private readonly string _password;
        private X509Certificate2Collection _certificates;

        public ResourcesCertificateStorage(string resourcePath, string password)
        {
            _resourcePath = resourcePath;
            _password = password;
        }

        // Loaded on first use; null while the resource is missing. A wrong password throws.
        public X509Certificate2Collection Certificates
        {
            get
            {
                if (_certificates == null)
                {
                    var asset = Resources.Load<TextAsset>(_resourcePath);
                    if (asset != null)
                    {
                        _certificates = X509CertificateLoader.LoadPkcs12Collection(asset.bytes, _password);
                    }
                }

                return _certificates;
            }
        }
    }
}
