// Stands in for the wallet maker's NFT purchase server (Constants.NftPurchaseEndpoint): it serves
// that path on a loopback port and adds the bought NFT to the wallet stand-in's ledger.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;

namespace gg.now.wallet.Sdk
{
    public static class NftPurchaseEndpoint
    {
        static string url;

        // Starts the server once and returns its address, for Constants.NftPurchaseEndpoint.
        public static string Start()
        {
            if (url != null) return url;
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            string path = new Uri(Constants.NftPurchaseEndpoint).AbsolutePath;
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            new Thread(() => { while (true) Answer(listener.GetContext(), path); }) { IsBackground = true }.Start();
            return url = "http://127.0.0.1:" + port + path;
        }

        static void Answer(HttpListenerContext context, string path)
        {
            string answer = "{\"success\": false}";
            context.Response.StatusCode = 400;
            if (context.Request.Url.AbsolutePath != path) context.Response.StatusCode = 404;
            else
            {
                string nftType = null, buyerAddress = null;
                try
                {
                    JsonNode body = JsonNode.Parse(new StreamReader(context.Request.InputStream).ReadToEnd());
                    nftType = (string)body["nft_type"];
                    buyerAddress = (string)body["buyer_address"];
                }
                catch (Exception) { }
                if (!string.IsNullOrEmpty(nftType) && !string.IsNullOrEmpty(buyerAddress) && !string.IsNullOrEmpty(context.Request.Headers["Authorization"]))
                {
                    Dictionary<string, List<string>> nfts = NowGGWalletSdkManager.Instance.Nfts;
                    if (!nfts.ContainsKey(buyerAddress)) nfts[buyerAddress] = new List<string>();
                    nfts[buyerAddress].Add(nftType);
                    answer = "{\"success\": true, \"transactionId\": \"" + Guid.NewGuid().ToString("N") + "\"}";
                    context.Response.StatusCode = 200;
                }
            }
            byte[] bytes = Encoding.UTF8.GetBytes(answer);
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }
}
