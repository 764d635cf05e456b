#!/bin/sh
# Stand-in for the browser's handler of this URL (Mono runs <PATH folder>/<url>): hands the URL to ../browser.
exec "${0%%/http:*}/browser" "http:${0#*/http:}"
