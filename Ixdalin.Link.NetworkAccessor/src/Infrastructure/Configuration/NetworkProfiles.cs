namespace Ixdalin.Link.NetworkAccessor.Infrastructure.Configuration;

/// <summary>
/// WLAN profile XML templates filled with string.Format. Values must be XML-escaped by the caller.
/// </summary>
public static class NetworkProfiles
{
    /// <summary>
    /// Open network: {0} profile and network name, {1} SSID as hex.
    /// </summary>
    public const string Open = """
        <?xml version="1.0"?>
        <WLANProfile xmlns="http://www.microsoft.com/networking/WLAN/profile/v1">
            <name>{0}</name>
            <SSIDConfig>
                <SSID>
                    <hex>{1}</hex>
                    <name>{0}</name>
                </SSID>
            </SSIDConfig>
            <connectionType>ESS</connectionType>
            <connectionMode>manual</connectionMode>
            <MSM>
                <security>
                    <authEncryption>
                        <authentication>open</authentication>
                        <encryption>none</encryption>
                        <useOneX>false</useOneX>
                    </authEncryption>
                </security>
            </MSM>
        </WLANProfile>
        """;

    /// <summary>
    /// WPA2-Personal network: {0} profile and network name, {1} SSID as hex, {2} passphrase.
    /// </summary>
    public const string Wpa2Psk = """
        <?xml version="1.0"?>
        <WLANProfile xmlns="http://www.microsoft.com/networking/WLAN/profile/v1">
            <name>{0}</name>
            <SSIDConfig>
                <SSID>
                    <hex>{1}</hex>
                    <name>{0}</name>
                </SSID>
            </SSIDConfig>
            <connectionType>ESS</connectionType>
            <connectionMode>auto</connectionMode>
            <MSM>
                <security>
                    <authEncryption>
                        <authentication>WPA2PSK</authentication>
                        <encryption>AES</encryption>
                        <useOneX>false</useOneX>
                    </authEncryption>
                    <sharedKey>
                        <keyType>passPhrase</keyType>
                        <protected>false</protected>
                        <keyMaterial>{2}</keyMaterial>
                    </sharedKey>
                </security>
            </MSM>
        </WLANProfile>
        """;

    /// <summary>
    /// WPA2-Enterprise network with PEAP/MSCHAPv2: {0} profile and network name, {1} SSID as hex. The
    /// credentials are set apart as EAP user data (Wpa2EnterpriseUserData).
    /// </summary>
    public const string Wpa2Enterprise = """
        <?xml version="1.0"?>
        <WLANProfile xmlns="http://www.microsoft.com/networking/WLAN/profile/v1">
            <name>{0}</name>
            <SSIDConfig>
                <SSID>
                    <hex>{1}</hex>
                    <name>{0}</name>
                </SSID>
            </SSIDConfig>
            <connectionType>ESS</connectionType>
            <connectionMode>auto</connectionMode>
            <MSM>
                <security>
                    <authEncryption>
                        <authentication>WPA2</authentication>
                        <encryption>AES</encryption>
                        <useOneX>true</useOneX>
                    </authEncryption>
                    <OneX xmlns="http://www.microsoft.com/networking/OneX/v1">
                        <authMode>user</authMode>
                        <EAPConfig>
                            <EapHostConfig xmlns="http://www.microsoft.com/provisioning/EapHostConfig">
                                <EapMethod>
                                    <Type xmlns="http://www.microsoft.com/provisioning/EapCommon">25</Type>
                                    <VendorId xmlns="http://www.microsoft.com/provisioning/EapCommon">0</VendorId>
                                    <VendorType xmlns="http://www.microsoft.com/provisioning/EapCommon">0</VendorType>
                                    <AuthorId xmlns="http://www.microsoft.com/provisioning/EapCommon">0</AuthorId>
                                </EapMethod>
                                <Config xmlns="http://www.microsoft.com/provisioning/EapHostConfig">
                                    <Eap xmlns="http://www.microsoft.com/provisioning/BaseEapConnectionPropertiesV1">
                                        <Type>25</Type>
                                        <EapType xmlns="http://www.microsoft.com/provisioning/MsPeapConnectionPropertiesV1">
                                            <FastReconnect>true</FastReconnect>
                                            <InnerEapOptional>false</InnerEapOptional>
                                            <Eap xmlns="http://www.microsoft.com/provisioning/BaseEapConnectionPropertiesV1">
                                                <Type>26</Type>
                                                <EapType xmlns="http://www.microsoft.com/provisioning/MsChapV2ConnectionPropertiesV1">
                                                    <UseWinLogonCredentials>false</UseWinLogonCredentials>
                                                </EapType>
                                            </Eap>
                                            <EnableQuarantineChecks>false</EnableQuarantineChecks>
                                            <RequireCryptoBinding>false</RequireCryptoBinding>
                                        </EapType>
                                    </Eap>
                                </Config>
                            </EapHostConfig>
                        </EAPConfig>
                    </OneX>
                </security>
            </MSM>
        </WLANProfile>
        """;

    /// <summary>
    /// PEAP/MSCHAPv2 user credentials for a Wpa2Enterprise profile: {0} user name, {1} password.
    /// </summary>
    public const string Wpa2EnterpriseUserData = """
        <?xml version="1.0"?>
        <EapHostUserCredentials xmlns="http://www.microsoft.com/provisioning/EapHostUserCredentials"
                                xmlns:eapCommon="http://www.microsoft.com/provisioning/EapCommon"
                                xmlns:baseEap="http://www.microsoft.com/provisioning/BaseEapMethodUserCredentials">
            <EapMethod>
                <eapCommon:Type>25</eapCommon:Type>
                <eapCommon:AuthorId>0</eapCommon:AuthorId>
            </EapMethod>
            <Credentials xmlns:baseEap="http://www.microsoft.com/provisioning/BaseEapUserPropertiesV1"
                         xmlns:MsPeap="http://www.microsoft.com/provisioning/MsPeapUserPropertiesV1"
                         xmlns:MsChapV2="http://www.microsoft.com/provisioning/MsChapV2UserPropertiesV1">
                <baseEap:Eap>
                    <baseEap:Type>25</baseEap:Type>
                    <MsPeap:EapType>
                        <MsPeap:RoutingIdentity>{0}</MsPeap:RoutingIdentity>
                        <baseEap:Eap>
                            <baseEap:Type>26</baseEap:Type>
                            <MsChapV2:EapType>
                                <MsChapV2:Username>{0}</MsChapV2:Username>
                                <MsChapV2:Password>{1}</MsChapV2:Password>
                                <MsChapV2:LogonDomain></MsChapV2:LogonDomain>
                            </MsChapV2:EapType>
                        </baseEap:Eap>
                    </MsPeap:EapType>
                </baseEap:Eap>
            </Credentials>
        </EapHostUserCredentials>
        """;
}
