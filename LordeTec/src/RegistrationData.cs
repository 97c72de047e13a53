/*
 * The payload of a validation request: company name, product name and device fingerprint.
 */
using System;

namespace LordeTec
{
  [Serializable]
  public struct RegistrationData
  {
    public string companyName { get; set; }
    public string productName { get; set; }
    public string hardwareId { get; set; }
  }
}
