// Stand-in for the B2C identity service: dotnet run --project stubs/SignIn [-- --Port=5443 --Users=users.json --Certificate=/tmp/ixdalin-signin/signin.pem]
SignIn.SignInServer.Create(args).Run();
