using Consortium.Client.Core;

[assembly: ConsortiumViewModelProvider]
